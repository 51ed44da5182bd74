/*
 * Shows a one-time location notice: Prepare clears the showLocationAlert preference, and Close
 * requests always-on location permission and then navigates to MainViewModel.
 */
using Syletix.Mobile.Core.SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;
using SyleBex.Support;

namespace Syletix.Mobile.Core.ViewModels
{
	public class LocationAlertViewModel : BaseViewModel<object, object>
	{
		IMvxNavigationService _navigationService;

		public LocationAlertViewModel(IMvxNavigationService navigationService)
		{
			_navigationService = navigationService;
		}

		public override void Prepare()
		{
			Preferences.Set("showLocationAlert", false);
		}

		public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
		{
			await Utils.CheckAndRequestPermissionAsync(new Permissions.LocationAlways());
			await _navigationService.Navigate<MainViewModel>();
		});
	}
}
