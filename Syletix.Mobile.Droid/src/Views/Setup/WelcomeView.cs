/*
 * The first welcome screen of setup, showing localized greeting and explanation texts and a Next
 * button. Each text binds TextSource through the Language converter, and the parameter picks the
 * entry. Next runs GoToNextStep. Unlike the other setup steps, both the action-bar home item and
 * the back key simply close this activity with Finish, without involving the view model.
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

namespace Syletix.Mobile.Droid.Views.Setup
{
    /// <summary>
    /// NoHistory keeps this screen off the back stack after the user moves on.
    /// </summary>
    [Activity(MainLauncher = false, NoHistory = true, Theme = "@style/Welcome.Theme.Dark")]
    public class WelcomeView : MvxActivity<WelcomeViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Registers this activity with Acr.UserDialogs so the view model's dialogs can show
            // over it.
            UserDialogs.Init(this);
            SetContentView(Resource.Layout.view_welcome);
            var set = this.CreateBindingSet<WelcomeView, WelcomeViewModel>();

            set.Bind(FindViewById<TextView>(Resource.Id.welcome_txt_welcomeTo)).To(vm => vm.TextSource).WithConversion("Language", "WelcomeTo");
            set.Bind(FindViewById<TextView>(Resource.Id.welcome_txt_syletix)).To(vm => vm.TextSource).WithConversion("Language", "Syletix");
            set.Bind(FindViewById<TextView>(Resource.Id.welcome_txt_explain)).To(vm => vm.TextSource).WithConversion("Language", "Configure1");
            set.Bind(FindViewById<TextView>(Resource.Id.welcome_txt_explain2)).To(vm => vm.TextSource).WithConversion("Language", "Configure2");
            set.Bind(FindViewById<Button>(Resource.Id.welcome_btn_submit)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Next");
            // Without For, the button's click is bound to GoToNextStep.
            set.Bind(FindViewById<Button>(Resource.Id.welcome_btn_submit)).To(vm => vm.GoToNextStep);


            set.Apply();

            // Prevents the display from sleeping while the welcome screen is up.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Android.Resource.Id.Home is the action bar's home/up item; it closes the screen, and
            // other items fall through to base.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Base is not called; Finish closes the activity directly.
            Finish();
        }


    }
}
