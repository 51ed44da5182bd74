using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Xamarin.Essentials;

namespace Syletix.Mobile.Droid.Views
{
    /// <summary>
    /// Shown once after sign-in when the user shares the location: closing it asks for the
    /// location permission and opens the main tabs.
    /// </summary>
    [Activity(NoHistory = true, Theme = "@style/Login.Theme.Dark")]
    public class LocationAlertView : MvxActivity<LocationAlertViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.LocationAlertView);

            var set = this.CreateBindingSet<LocationAlertView, LocationAlertViewModel>();
            set.Bind(FindViewById<TextView>(Resource.Id.locationAlert_txt_title)).To(vm => vm.TextSource).WithConversion("Language", "Location");
            set.Bind(FindViewById<TextView>(Resource.Id.locationAlert_txt_message)).To(vm => vm.TextSource).WithConversion("Language", "LocationPermissionError");
            set.Bind(FindViewById<Button>(Resource.Id.locationAlert_btn_close)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Ok");
            set.Bind(FindViewById<Button>(Resource.Id.locationAlert_btn_close)).For("Click").To(vm => vm.Close);
            set.Apply();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Close waits for the permission answer, which Xamarin.Essentials only gets from here.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
