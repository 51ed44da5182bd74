// Stand-in for MvvmCross (MvvmCross.Presenters.IMvxViewPresenter): the host's views, which it registers with IoC.
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        /// <summary>
        /// Shows a prepared view model (its Initialize has started: see InitializeTask).
        /// </summary>
        Task<bool> Show(IMvxViewModel viewModel);

        /// <summary>
        /// Removes the view model's view.
        /// </summary>
        Task<bool> Close(IMvxViewModel viewModel);
    }
}
