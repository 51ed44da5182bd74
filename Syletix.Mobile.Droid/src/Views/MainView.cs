using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Droid.Services.Worker;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Xamarin.Essentials;

namespace Syletix.Mobile.Droid.Views
{
    /// <summary>
    /// Host of MainViewModel after sign-in: its fragments go to content_frame, homeContent (map) or
    /// commonrootframelayout (asset life sheet), and the bottom bar switches between the Home,
    /// Synchronization and Account tabs. Notifications open this activity.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainView : MvxActivity<MainViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The fragments shown here use the dialogs of their host activity.
            UserDialogs.Init(this);
            SetContentView(Resource.Layout.MainView);

            var set = this.CreateBindingSet<MainView, MainViewModel>();
            set.Bind(FindViewById<Button>(Resource.Id.btnHome)).For("Click").To(vm => vm.NavigateToHomeCommand);
            set.Bind(FindViewById<Button>(Resource.Id.btnSynchronization)).For("Click").To(vm => vm.NavigateToSyncronizationCommand);
            set.Bind(FindViewById<Button>(Resource.Id.btnAccount)).For("Click").To(vm => vm.NavigateToAccountCommand);
            set.Bind(FindViewById<Button>(Resource.Id.btnAccount)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "ShortAccount");
            set.Apply();

            // A restored activity gets its fragments back, so the tabs are opened, and the
            // background work scheduled, only when the activity is first created.
            if (bundle == null)
            {
                ViewModel.SetupTabs.Execute();
                SynchronizationWorker.Schedule();
                // The location worker cancels itself unless the user shares the location.
                LocationWorker.Schedule();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials completes the permission requests of the fragments only if the
            // results are forwarded here.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The fragments show the Up arrow; it goes back like the back button.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
