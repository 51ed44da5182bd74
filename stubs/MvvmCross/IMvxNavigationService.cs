// Stand-in for MvvmCross (MvvmCross.Navigation.IMvxNavigationService).
using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;

        Task<bool> Navigate(Type viewModelType);

        Task<bool> Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;

        /// <summary>
        /// Completes when the view model closes, with the result it closed with (default without one).
        /// </summary>
        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>;

        Task<bool> Close(IMvxViewModel viewModel);

        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result);
    }
}
