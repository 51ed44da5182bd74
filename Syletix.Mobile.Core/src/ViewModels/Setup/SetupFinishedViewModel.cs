using Syletix.Mobile.Core.SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.Setup
{
    /// <summary>
    /// Last setup step: marks the setup as done and opens sign-in.
    /// </summary>
    public class SetupFinishedViewModel : BaseViewModel
    {
        private readonly IMvxNavigationService _navigationService;

        public SetupFinishedViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// "setupFinished" tells the app start to skip the setup from now on.
        /// </summary>
        public IMvxAsyncCommand GoToNextStep => new MvxAsyncCommand(async () =>
        {
            Preferences.Set("setupFinished", true);
            await _navigationService.Navigate<LoginViewModel>();
        });

        public IMvxAsyncCommand GoBack => new MvxAsyncCommand(async () => await _navigationService.Close(this));
    }
}
