/*
 * A setup-step activity that shows localized explanation texts, the device id and a Next button.
 * Each text binds TextSource through the Language converter, and the parameter selects which entry
 * is shown. The button runs GoToNextStep. Back presses are sent to the view model's GoBack command
 * instead of the default behaviour.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels.Setup;
using Acr.UserDialogs;
using MvvmCross.Platforms.Android.Views;
using Android.Graphics.Drawables;
using Syletix.Mobile.Core.Localization;

namespace Syletix.Mobile.Droid.Views.Setup
{
    /// <summary>
    /// NoHistory drops the activity from the back stack once the user leaves it, so back from a
    /// later screen does not return here.
    /// </summary>
    [Activity(MainLauncher = false, NoHistory = true, Theme = "@style/Welcome.Theme.Dark")]
    public class RegisterView : MvxActivity<RegisterViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Registers this activity with Acr.UserDialogs so that dialogs raised by the view
            // model can appear over it.
            UserDialogs.Init(this);
            SetContentView(Resource.Layout.view_register);

            var set = this.CreateBindingSet<RegisterView, RegisterViewModel>();

            set.Bind(FindViewById<TextView>(Resource.Id.register_txt_explain)).To(vm => vm.TextSource).WithConversion("Language", "Configure3");
            set.Bind(FindViewById<TextView>(Resource.Id.register_txt_explain2)).To(vm => vm.TextSource).WithConversion("Language", "Configure4");
            set.Bind(FindViewById<TextView>(Resource.Id.register_txt_explain3)).To(vm => vm.TextSource).WithConversion("Language", "Configure5");
            // With no For, the binding uses the view's default target, its text.
            set.Bind(FindViewById<TextView>(Resource.Id.register_edittxt_pin)).To(vm => vm.TextSource).WithConversion("Language", "Configure6");
            set.Bind(FindViewById<Button>(Resource.Id.register_btn_submit)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Next");
            // With no For, a Button binds its click to the command.
            set.Bind(FindViewById<Button>(Resource.Id.register_btn_submit)).To(vm => vm.GoToNextStep);
            set.Bind(FindViewById<TextView>(Resource.Id.register_txt_deviceid)).For(v => v.Text).To(vm => vm.DeviceId);


            set.Apply();

            // Keeps the display awake while this step is showing.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        public override void OnBackPressed()
        {
            // Base is not called, so the activity does not finish by itself; GoBack decides the
            // navigation.
            ViewModel.GoBack.Execute();
        }


    }
}
