using MvvmCross.ViewModels;

namespace Syletix.Mobile.Core.SyleBex.ViewModel
{
    /// <summary>
    /// Base of the app's view models: MvvmCross's view model plus the TextSource the views bind
    /// their fixed texts to.
    /// </summary>
    public abstract class BaseViewModel : MvxViewModel
    {
        public AppResourcesTextSource TextSource { get; } = new AppResourcesTextSource();
    }

    public abstract class BaseViewModel<TParameter> : MvxViewModel<TParameter>
    {
        public AppResourcesTextSource TextSource { get; } = new AppResourcesTextSource();
    }

    public abstract class BaseViewModel<TParameter, TResult> : MvxViewModel<TParameter, TResult>
    {
        public AppResourcesTextSource TextSource { get; } = new AppResourcesTextSource();
    }
}
