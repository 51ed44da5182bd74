using System;
using System.Drawing;
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.Setup
{
    /// <summary>
    /// Lets the user type the address of a site's API. Reached from the setup (after the device
    /// step), from sign-in's site configuration link and from signing in as "user@local", which
    /// passes the typed credentials along.
    /// </summary>
    public class SiteConfigViewModel : BaseViewModel<LoginDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IDeviceAuthorizationService _deviceAuthorizationService;
        private LoginDto _login;

        public string ApiUrl { get; set; }

        public SiteConfigViewModel(IMvxNavigationService navigationService, IUserService userService, IDeviceAuthorizationService deviceAuthorizationService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _deviceAuthorizationService = deviceAuthorizationService;
        }

        /// <summary>
        /// Starts from the address stored before, if any.
        /// </summary>
        public override void Prepare(LoginDto parameter)
        {
            _login = parameter ?? new LoginDto();
            ApiUrl = Preferences.Get("apiUrl", string.Empty);
        }

        /// <summary>
        /// Stores the address where the services read it ("apiUrl"), with no domain and "isLocal"
        /// set. With the credentials of "user@local" it signs in against the new address right
        /// away, because sign-in itself would look the site up again, and goes on as sign-in does;
        /// otherwise the setup goes on.
        /// </summary>
        public IMvxAsyncCommand GoToNextStep => new MvxAsyncCommand(async () =>
        {
            var apiUrl = ApiUrl?.Trim();
            if (!Uri.TryCreate(apiUrl, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.InvalidApiUrl).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }

            Preferences.Set("apiUrl", apiUrl);
            Preferences.Set("domainKey", string.Empty);
            Preferences.Set("isLocal", true);

            if (string.IsNullOrEmpty(_login.Username) || string.IsNullOrEmpty(_login.Password))
            {
                await _navigationService.Navigate<SetupFinishedViewModel>();
                return;
            }

            await ResponseBuilder.ExecuteAsync(async () =>
            {
                try
                {
                    using (UserDialogs.Instance.Loading(AppResources.Loading, null, null, true))
                    {
                        await _userService.Login(_login.Username, _login.Password);
                    }
                }
                catch (DeviceUnauthorizedException ex)
                {
                    await LoginViewModel.RequestDeviceAuthorization(_deviceAuthorizationService, _login.Username, ex.DeviceId);
                    return;
                }
                // The same marks sign-in sets after a successful login.
                Preferences.Set("configured", true);
                Preferences.Set("firstLogin", true);
                await LoginViewModel.ShowStart(_userService, _navigationService);
            });
        });

        public IMvxAsyncCommand GoBack => new MvxAsyncCommand(async () => await _navigationService.Close(this));
    }
}
