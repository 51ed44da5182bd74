// Stand-in for MvvmCross (MvvmCross.ViewModels.IMvxViewModel and its generic forms).
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// The navigation service calls Prepare and starts Initialize (kept in InitializeTask);
    /// the presenter (the host's view) calls the View* methods.
    /// </summary>
    public interface IMvxViewModel
    {
        void Prepare();
        Task Initialize();
        MvxNotifyTask InitializeTask { get; set; }
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDestroy(bool viewFinishing = true);
    }

    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    /// <summary>
    /// A view model that closes with a TResult (IMvxNavigationService.Close(vm, result)).
    /// </summary>
    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
    }

    public interface IMvxViewModel<in TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }
}
