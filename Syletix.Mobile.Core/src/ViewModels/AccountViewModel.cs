/*
 * Backs an account screen for the signed-in user. It loads the user, shows the app version and
 * offers commands to sign out, open web pages, send diagnostics and open a map. Initialize fetches
 * the user and sets ShowLocation from one mobile option, while Prepare builds the version text.
 * Each command property returns a new MvxAsyncCommand on every read.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Support;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Messaging;
using Syletix.Mobile.Core.ViewModels.Common;
using SyleBex.ViewModel;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels
{
    public class AccountViewModel : SyleBex.ViewModel.BaseViewModel
    {
        private readonly IUserService _userService;
        private readonly IMvxNavigationService _navigationService;
        private readonly IDiagnosticsService _diagnosticsService;
        private readonly IStaffService _staffService;
        private readonly IWorkOrderService _workOrderService;
        private readonly IMvxMessenger _messenger;


        /// <summary>
        /// Null until Initialize completes; set from the user service and not refreshed afterwards.
        /// </summary>
        public UserDto User { get; set; }

        public bool LocationPermissionGranted { get; set; }
        /// <summary>
        /// True only when the user has a non-empty LocationUpdateTime option that parses as true.
        /// </summary>
        public bool ShowLocation { get; set; }
        public string Version { get; set; }

        public AccountViewModel(
            IUserService userService,
            IDiagnosticsService diagnosticsService,
            IMvxNavigationService navigationService,
            IStaffService staffService,
            IWorkOrderService workOrderService,
            IMvxMessenger messenger)
        {
            _userService = userService;
            _navigationService = navigationService;
            _diagnosticsService = diagnosticsService;
            _staffService = staffService;
            _workOrderService = workOrderService;
            _messenger = messenger;
        }

        public override async Task Initialize()
        {
            // The base initialization is awaited before the user is loaded.
            await base.Initialize();

            User = await _userService.Get();

            // The first LocationUpdateTime option with a non-empty value is used. A value of
            // "True" gives true. No such option gives the fallback "false", which gives false. A
            // value such as "15" makes bool.Parse throw a FormatException.
            ShowLocation = bool.Parse(User.MobileOptions.FirstOrDefault(o => o.OptionId == OptionMobile.LocationUpdateTime && !string.IsNullOrEmpty(o.Value))?.Value ?? "false");

            // The properties are plain auto-properties, so one notification for all of them is
            // raised after the assignments.
            await this.RaiseAllPropertiesChanged();
        }

        public override void Prepare()
        {
            var versionName = AppInfo.VersionString;
            var versionCode = AppInfo.BuildString;

            // Combines the localized label, version string and build string, for example "Version
            // 2.1.0 (45)".
            Version = $"{AppResources.Version} {versionName} ({versionCode})";

            RaisePropertyChanged(() => Version);
        }

        public ICommand Logout => new MvxAsyncCommand(async () =>
        {
            // Whether tasks are still running decides only which confirmation question is shown.
            // Signing out is still allowed either way.
            var hasRunningTasks = await _workOrderService.HasRunningTasks();

            bool confirm = await UserDialogs.Instance.ConfirmAsync(
                hasRunningTasks ?
                AppResources.SignOutWithRunningTasksQuestion :
                AppResources.SignOutQuestion
                , AppResources.SignOut, AppResources.Yes, AppResources.No);

            if (confirm)
            {
                // Runs only when the user confirms. LogoutMessage is published after Logout
                // completes, so subscribers react after the service has signed out.
                await ResponseBuilder.ExecuteAsync(async () =>
                {
                    await _userService.Logout();
                    _messenger.Publish(new LogoutMessage(this));
                    return true;
                }, true);
            }
        });

        /// <summary>
        /// Opens an external web page in the system browser.
        /// </summary>
        public ICommand GoToSyletixWeb => new MvxAsyncCommand(async () =>
        {
            await Browser.OpenAsync("https://www.vendor.example/");
        });

        public ICommand GoToHelp => new MvxAsyncCommand(async () =>
        {
            await Browser.OpenAsync("http://help.vendor.example/");
        });

        public ICommand ContactUs => new MvxAsyncCommand(async () =>
        {
            await Browser.OpenAsync("https://www.vendor.example/contacto/");
        });

        /// <summary>
        /// The toast appears only after SendDiagnostics finishes inside the ResponseBuilder
        /// wrapper.
        /// </summary>
        public ICommand SendDiagnostic => new MvxAsyncCommand(async () =>
        {
            await ResponseBuilder.ExecuteAsync(async () =>
            {
                await _diagnosticsService.SendDiagnostics();
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.DiagnosticsSent).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return true;
            }, true);
        });

        public ICommand GoToMap => new MvxAsyncCommand(async () =>
        {
            // Without a connection, the command shows a toast and does nothing else.
            if (Utils.HasInternetConnection())
            {
                var result = await global::SyleBex.Support.Utils.CheckAndRequestPermissionAsync(new Permissions.LocationAlways());

                // Any status other than Granted shows an alert and stops before the location is
                // sent.
                if (result != PermissionStatus.Granted)
                {
                    await UserDialogs.Instance.AlertAsync(AppResources.LocationPermissionError);
                    return;
                }
                // The preference is cleared only once the permission has been granted.
                Preferences.Set("showLocationAlert", false);

                // The location returned by the staff service is passed as the parameter when
                // navigating to MapViewModel.
                var location = await _staffService.SendLocation(false);

                await _navigationService.Navigate<MapViewModel, Location>(location);
            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NoInternetConnectionDetected).SetDuration(3000).SetBackgroundColor(Color.Orange));
            }
        });
    }
}
