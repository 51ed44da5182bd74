/*
 * Signs a user in from a username and password, using the typed "@" suffix, stored Preferences and
 * the server's mobile flag to choose the API address before calling the user service. Prepare
 * prefills the username from Preferences. Initialize then fetches the flag and may clear that
 * prefill, and the Login command later reads the flag Initialize stored. After a login, or when
 * the device is refused, the static helpers ShowStart and RequestDeviceAuthorization pick the next
 * screen or ask for authorization. State between runs is kept in Preferences under keys such as
 * domainKey, apiUrl, isLocal, configured and evaluationMode.
 */
using System;
using System.Drawing;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Services.Implementation;
using Syletix.Mobile.Core.ViewModels.Setup;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels
{
    public class LoginViewModel : BaseViewModel<UserDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IDeviceAuthorizationService _deviceAuthorizationService;
        private UserDto User;
        /// <summary>
        /// Set by Initialize and read by Login; it stays null if Login runs before Initialize has
        /// assigned it.
        /// </summary>
        private FlagDto _flags;

        public string Username { get; set; }
        public string Password { get; set; }
        public string DeviceId { get; set; }
        public bool ShowRegisterUser { get; set; }
        
        public LoginViewModel(IMvxNavigationService navigationService, IDeviceAuthorizationService deviceAuthorizationService, IUserService userService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _deviceAuthorizationService = deviceAuthorizationService;
        }

        public override void Prepare(UserDto parameter) => User = parameter;

        public override void Prepare()
        {
            // Prefills the domain suffix so the user types only the name before it. For example,
            // domainKey "acme" and isLocal false give "@acme", an empty domainKey gives "@", and
            // isLocal true gives an empty username.
            var domain = Preferences.Get("domainKey", string.Empty);
            var isLocal = Preferences.Get("isLocal", false);
            var username = string.Empty;
            if (!isLocal)
            {
                username = !string.IsNullOrEmpty(domain) ? $"@{domain}" : "@";
            }
            Username = username;
            DeviceId = Preferences.Get("deviceId", "");
            // Raises change notifications for every property, so the bound view picks up both
            // Username and DeviceId.
            RaiseAllPropertiesChanged();
        }
        
        public override async Task Initialize()
        {
            try
            {
                _flags = await _userService.GetFlags();
            }
            catch (Exception)
            {
                // When the flag can't be fetched, the screen falls back to the same state as
                // ValueMobile "1".
                _flags = new FlagDto {ValueMobile = "1"};
            }
            // ValueMobile "1" shows the registration option, drops the "@domain" prefill from
            // Prepare and stores evaluationMode as true; any other value keeps the prefill and
            // stores false.
            ShowRegisterUser = _flags.ValueMobile == "1";
            Username = _flags.ValueMobile == "1" ? string.Empty : Username;
            Preferences.Set("evaluationMode", _flags.ValueMobile == "1");
            
            await RaisePropertyChanged(() => ShowRegisterUser);
            await RaisePropertyChanged(() => Username);
        }
        
        public IMvxAsyncCommand GoToSiteConfig => new MvxAsyncCommand(async () => await _navigationService.Navigate<SiteConfigViewModel, LoginDto>(new LoginDto()));

        public IMvxCommand Login => new MvxAsyncCommand(async () =>
        {
            // Username is checked before password, and each empty field shows an orange toast and
            // stops before the loading dialog opens.
            if (string.IsNullOrEmpty(Username))
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Username)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }
            if (String.IsNullOrEmpty(Password))
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Password)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }
            try
            {
                // Splits on every "@": "ana@acme" gives ["ana","acme"], "ana@" gives ["ana",""],
                // and "ana" gives ["ana"].
                var loginData = Username.Split("@");
                    
                // The loading dialog closes when this using block ends, so it is gone before
                // ShowStart navigates; the finally below hides it again on every path.
                using (UserDialogs.Instance.Loading(AppResources.Loading, null, null, true))
                {
                    // A domain lookup runs when the username contains "@", or when the flag is
                    // set, isn't "1" and no apiUrl is stored. For example, "ana" with flag "0" and
                    // no apiUrl takes this branch and then fails the length check as an invalid
                    // username. Otherwise the else branch clears the domain.
                    if (!(string.IsNullOrEmpty(_flags?.ValueMobile) || _flags.ValueMobile == "1" || !string.IsNullOrEmpty(Preferences.Get("apiUrl", ""))) || Username.Contains("@"))
                    {
                        // A length of 1 means no "@", and an empty second part means nothing
                        // follows it; both are rejected as an invalid username.
                        if (loginData.Length != 1 && !String.IsNullOrEmpty(loginData[1]))
                        {
                            // The suffix is compared after ToLower, so "ana@LOCAL" also passes the
                            // name and password to SiteConfigViewModel instead of logging in here.
                            if (loginData[1].ToLower() == "local")
                            {
                                await _navigationService.Navigate<SiteConfigViewModel, LoginDto>(new LoginDto
                                {
                                    Username = loginData[0],
                                    Password = Password
                                });
                                return;
                            }
                                
                            try
                            {
                                // Stores the resolved key and URL so the later Login call goes to
                                // that domain's server. Any failure of the lookup shows
                                // SiteNotExists and ends the command.
                                var domainResult = await _userService.GetDomain(loginData[1]);
                                    
                                Preferences.Set("domainKey", domainResult.DomainKey);
                                Preferences.Set("apiUrl", domainResult.Url);
                            }
                            catch (Exception)
                            {
                                UserDialogs.Instance.Toast(new ToastConfig(AppResources.SiteNotExists).SetDuration(3000).SetBackgroundColor(Color.Orange));
                                return;
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(AppResources.InvalidUsername).SetDuration(3000).SetBackgroundColor(Color.Orange));
                            return;
                        }
                    }
                    else
                    {
                        // Without a domain, apiUrl becomes the stored domain directory address, or
                        // UserService's default when none is stored.
                        Preferences.Set("domainKey", string.Empty);
                        Preferences.Set("apiUrl", Preferences.Get(UserService.DomainUrlKey, UserService.DefaultDomainUrl));
                    }
                    // loginData[0] is the text before the first "@". On the else path it is the
                    // whole username, since that path is taken only when Username has no "@".
                    await _userService.Login(loginData[0], Password);

                    // These flags are written only after Login returns without throwing.
                    Preferences.Set("configured", true);
                    Preferences.Set("firstLogin", true);
                    Preferences.Set("isLocal", false);
                }
                await ShowStart(_userService, _navigationService);
            }
            catch (InvalidGrantException)
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.InvalidCredentials).SetDuration(3000).SetBackgroundColor(Color.Black));
            }
            catch (DeviceUnauthorizedException ex)
            {
                // The authorization request carries the username exactly as typed, suffix
                // included, and the device id reported by the exception.
                await RequestDeviceAuthorization(_deviceAuthorizationService, Username, ex.DeviceId);
            }
            catch (IncompatibleVersionException)
            {
                // Only Android is offered a store link; other platforms get a toast.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    if (await UserDialogs.Instance.ConfirmAsync(AppResources.IncompatibleVersion, null, "Play Store", AppResources.Cancel))
                    {
                        await Launcher.OpenAsync("market://details?id=com.example.app");
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig(AppResources.IncompatibleVersion).SetDuration(3000).SetBackgroundColor(Color.Black));
                }
            }
            catch (HttpRequestException)
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.HostError).SetDuration(3000).SetBackgroundColor(Color.Black));
            }
            catch (TaskCanceledException exception)
            {
                // An inner SocketException with TimedOut is shown as a server timeout. Any other
                // inner exception, or its absence, is shown with a message as an unexpected error.
                if (exception.InnerException != null)
                {
                    switch (exception.InnerException)
                    {
                        case SocketException ex1 when ex1.SocketErrorCode == SocketError.TimedOut:
                            UserDialogs.Instance.Toast(new ToastConfig(AppResources.ServerTimedOut).SetDuration(3000).SetBackgroundColor(Color.Black));
                            break;
                        default:
                            UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.UnexpectedError, exception.InnerException.Message)).SetDuration(3000).SetBackgroundColor(Color.Black));
                            break;
                    }
                }
                else
                {
                    UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.UnexpectedError, exception.Message)).SetDuration(3000).SetBackgroundColor(Color.Black));
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.UnexpectedError, ex.Message)).SetDuration(3000).SetBackgroundColor(Color.Black));
            }
            finally
            {
                // An exception from hiding the dialog is discarded, so it can't replace the
                // outcome already shown.
                try
                {
                    UserDialogs.Instance.HideLoading();
                }
                catch (Exception)
                {
                }
            }
        });

        /// <summary>
        /// What follows a sign-in, here and in site configuration: the location prompt when the
        /// user's option asks for it, otherwise the main tabs.
        /// </summary>
        internal static async Task ShowStart(IUserService userService, IMvxNavigationService navigationService)
        {
            var user = await userService.Get();
            // The location prompt opens only when the showLocationAlert preference is true or
            // unset, the option exists with a non-empty value that parses to true, and the
            // platform isn't iOS. In every other case MainViewModel opens.
            var locationConfig = user.GetMobileOption(OptionMobile.LocationUpdateTime);
            // bool.Parse throws on any value other than "true" or "false"; the caller then shows
            // it as an unexpected error.
            if (Preferences.Get("showLocationAlert", true) && locationConfig != null && 
                !string.IsNullOrEmpty(locationConfig.Value) && bool.Parse(locationConfig.Value) && DeviceInfo.Platform != DevicePlatform.iOS)
                await navigationService.Navigate<LocationAlertViewModel>();
            else
                await navigationService.Navigate<MainViewModel>();
        }

        /// <summary>
        /// Offers to ask for the refused device's authorization and sends the request when the
        /// user agrees.
        /// </summary>
        internal static async Task RequestDeviceAuthorization(IDeviceAuthorizationService deviceAuthorizationService, string username, string deviceId)
        {
            // ConfirmAsync takes the message, title, accept text and cancel text in that order,
            // and the request is built only when the user accepts.
            if (await UserDialogs.Instance.ConfirmAsync(
                string.Format(AppResources.InvalidDeviceId, deviceId),
                AppResources.DeviceUnauthorized,
                AppResources.AuthorizationRequest,
                AppResources.Cancel))
            {
                // Describes the device from Xamarin.Essentials DeviceInfo, with the platform sent
                // as its string form.
                var data = new DeviceAuthorizationDto
                {
                    Username = username,
                    DeviceId = deviceId,
                    Name = DeviceInfo.Name,
                    Manufacturer = DeviceInfo.Manufacturer,
                    Model = DeviceInfo.Model,
                    Version = DeviceInfo.VersionString,
                    Platform = DeviceInfo.Platform.ToString()
                };
                // When called from Login's catch clause, an exception thrown here is not handled
                // by Login's other catch clauses; only its finally runs.
                await deviceAuthorizationService.SendAuthorizationRequest(data);
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.AuthRequestSentSuccessfully).SetDuration(3000).SetBackgroundColor(Color.Black));
            }
        }

        /// <summary>
        /// Registration always targets the domain directory's address with an empty domain key.
        /// </summary>
        public IMvxAsyncCommand GoToRegisterCommand => new MvxAsyncCommand(async () => await _navigationService.Navigate<RegisterUserViewModel, DomainDto>(new DomainDto{DomainKey = string.Empty, Url = Preferences.Get(UserService.DomainUrlKey, UserService.DefaultDomainUrl)}));
    }
}
