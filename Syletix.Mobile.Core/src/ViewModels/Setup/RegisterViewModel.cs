using System;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.Setup
{
    /// <summary>
    /// Setup step that shows the id of this device, which the server must authorize before a user
    /// can sign in from it.
    /// </summary>
    public class RegisterViewModel : BaseViewModel
    {
        private readonly IMvxNavigationService _navigationService;

        public string DeviceId { get; set; }

        public RegisterViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// The id is made once and kept in the "deviceId" preference, which sign-in sends as
        /// device_id and diagnostics report.
        /// </summary>
        public override void Prepare()
        {
            DeviceId = Preferences.Get("deviceId", string.Empty);
            if (string.IsNullOrEmpty(DeviceId))
            {
                DeviceId = Guid.NewGuid().ToString();
                Preferences.Set("deviceId", DeviceId);
            }
        }

        public IMvxAsyncCommand GoToNextStep => new MvxAsyncCommand(async () =>
            await _navigationService.Navigate<SiteConfigViewModel, LoginDto>(new LoginDto { DeviceId = DeviceId }));

        public IMvxAsyncCommand GoBack => new MvxAsyncCommand(async () => await _navigationService.Close(this));
    }
}
