/*
 * A setup-step activity where the user enters the service address. Localized texts come from
 * TextSource through the Language converter with a key per view. The edit field is bound to
 * ApiUrl, and Next runs GoToNextStep. Back presses go to the view model's GoBack command.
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
    /// NoHistory removes this step from the back stack once the user navigates away.
    /// </summary>
    [Activity(MainLauncher = false, NoHistory = true, Theme = "@style/Welcome.Theme.Dark")]
    public class SiteConfigView : MvxActivity<SiteConfigViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Lets Acr.UserDialogs show view-model dialogs over this activity.
            UserDialogs.Init(this);
            SetContentView(Resource.Layout.view_siteconfig);

            var set = this.CreateBindingSet<SiteConfigView, SiteConfigViewModel>();

            set.Bind(FindViewById<TextView>(Resource.Id.siteConfig_txt_explain)).To(vm => vm.TextSource).WithConversion("Language", "Configure7");
            set.Bind(FindViewById<TextView>(Resource.Id.siteConfig_txt_explain2)).To(vm => vm.TextSource).WithConversion("Language", "Configure8");
            set.Bind(FindViewById<TextView>(Resource.Id.siteConfig_txt_explain3)).To(vm => vm.TextSource).WithConversion("Language", "Configure9");
            set.Bind(FindViewById<TextView>(Resource.Id.siteConfig_edittxt_pin)).To(vm => vm.TextSource).WithConversion("Language", "Configure6");
            set.Bind(FindViewById<Button>(Resource.Id.siteConfig_btn_submit)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Next");
            // No For is given, so the button's click runs the command.
            set.Bind(FindViewById<Button>(Resource.Id.siteConfig_btn_submit)).To(vm => vm.GoToNextStep);
            // The same edit field is bound to ApiUrl through its default text target, so text the
            // user types flows into ApiUrl.
            set.Bind(FindViewById<EditText>(Resource.Id.siteConfig_edittxt_pin)).To(vm => vm.ApiUrl);
          
            set.Apply();

            // Keeps the screen on during this setup step.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        public override void OnBackPressed()
        {
            // Base is skipped, so the activity does not finish by default; the view model's GoBack
            // decides where to go.
            ViewModel.GoBack.Execute();
        }


    }
}
