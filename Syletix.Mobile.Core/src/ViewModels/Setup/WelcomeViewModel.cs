using Syletix.Mobile.Core.SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels.Setup
{
    /// <summary>
    /// First step of the first-run setup (welcome, device, site address, finished); it only moves
    /// on to the device step.
    /// </summary>
    public class WelcomeViewModel : BaseViewModel
    {
        private readonly IMvxNavigationService _navigationService;

        public WelcomeViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public IMvxAsyncCommand GoToNextStep => new MvxAsyncCommand(async () => await _navigationService.Navigate<RegisterViewModel>());
    }
}
