// Stand-in for MvvmCross (MvvmCross.ViewModels.MvxNavigationViewModel<TParameter>).
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// Takes MvvmCross's constructor arguments; the view models that derive from it keep their own.
    /// </summary>
    public abstract class MvxNavigationViewModel<TParameter> : MvxViewModel<TParameter>
    {
        protected MvxNavigationViewModel(ILoggerFactory loggerFactory, IMvxNavigationService navigationService)
        {
        }
    }
}
