/*
 * Shows the final setup screen: three localized lines, keyed "Configure10" to "Configure12", and a
 * start button whose tap runs GoToNextStep. The back key is routed to the view model's GoBack
 * command instead of closing the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Acr.UserDialogs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Syletix.Mobile.Core.ViewModels.Setup;

namespace Syletix.Mobile.Droid.Views.Setup
{
    [Activity(MainLauncher = false, Theme = "@style/Welcome.Theme.Dark", NoHistory = true)]
    public class SetupFinishedView : MvxActivity<SetupFinishedViewModel>
    {
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // Registers this activity with Acr.UserDialogs so dialogs raised from the view model
            // have an activity to attach to.
            UserDialogs.Init(this);
            SetContentView(Resource.Layout.activity_setupfinished);

            var set = this.CreateBindingSet<SetupFinishedView, SetupFinishedViewModel>();
            
            set.Bind(FindViewById<Android.Widget.TextView>(Resource.Id.wizard1line1)).To(vm => vm.TextSource).WithConversion("Language", "Configure10");
            set.Bind(FindViewById<Android.Widget.TextView>(Resource.Id.wizard1line2)).To(vm => vm.TextSource).WithConversion("Language", "Configure11");
            set.Bind(FindViewById<Android.Widget.TextView>(Resource.Id.wizard1line3)).To(vm => vm.TextSource).WithConversion("Language", "Configure12");
            set.Bind(FindViewById<Android.Widget.Button>(Resource.Id.btnContinue)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Start");
            // Without a For target, the button's click is what runs GoToNextStep.
            set.Bind(FindViewById<Android.Widget.Button>(Resource.Id.btnContinue)).To(vm => vm.GoToNextStep);            

            set.Apply();

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        public override void OnBackPressed()
        {
            // The base method is skipped, so the view model alone decides where back leads.
            ViewModel.GoBack.Execute();
        }
    }
}
