/*
 * Hosts the main tabs and sends the user back to login when a LogoutMessage arrives. SetupTabs
 * opens the three tab view models together, and each separate command opens one of them. The
 * messenger subscription made in the constructor lasts until the view finishes.
 */
using System.Threading.Tasks;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Messaging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;

namespace Syletix.Mobile.Core.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        /// <summary>
        /// Holding the token keeps the LogoutMessage subscription alive, and the same token is used
        /// to unsubscribe.
        /// </summary>
        private readonly MvxSubscriptionToken _token;
        private readonly IMvxMessenger _messenger;

        public MainViewModel(IMvxNavigationService navigationService, IUserService userService, IMvxMessenger messenger)
        {
            _navigationService = navigationService;
            _userService = userService;
            _messenger = messenger;
            _token = _messenger.Subscribe<LogoutMessage>(OnLogout);
        }
        
        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Unsubscribes only when the view is finishing, so a view destroyed without finishing
            // keeps receiving logout messages.
            if (viewFinishing)
				_messenger.Unsubscribe<LogoutMessage>(_token);
        }
        
        public IMvxAsyncCommand NavigateToHomeCommand => new MvxAsyncCommand(async () => await _navigationService.Navigate<HomeViewModel>());
        public IMvxAsyncCommand NavigateToSyncronizationCommand => new MvxAsyncCommand(async () => await _navigationService.Navigate<SynchronizationViewModel>());
        public IMvxAsyncCommand NavigateToAccountCommand => new MvxAsyncCommand(async () => await _navigationService.Navigate<AccountViewModel>());
        /// <summary>
        /// Starts all three navigations at once and completes when every one has completed.
        /// </summary>
        public IMvxAsyncCommand SetupTabs => new MvxAsyncCommand(async () => await Task.WhenAll(_navigationService.Navigate(typeof(HomeViewModel)), _navigationService.Navigate<SynchronizationViewModel>(), _navigationService.Navigate<AccountViewModel>()));


        /// <summary>
        /// Opens the login screen before closing this view model.
        /// </summary>
        private async void OnLogout(LogoutMessage message)
        {
            await _navigationService.Navigate<LoginViewModel>();
            await _navigationService.Close(this);
        }
    }
}
