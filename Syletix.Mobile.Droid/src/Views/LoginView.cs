using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels;
using Google.Android.Material.TextField;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;

namespace Syletix.Mobile.Droid.Views
{
    /// <summary>
    /// Sign-in screen; NoHistory takes it off the back stack once the main tabs, the location
    /// alert, site configuration or sign-up open.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation, NoHistory = true, Theme = "@style/Login.Theme.Dark")]
    public class LoginView : MvxActivity<LoginViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Sign-in shows its progress and errors through the dialogs.
            UserDialogs.Init(this);
            SetContentView(Resource.Layout.LoginView);

            var set = this.CreateBindingSet<LoginView, LoginViewModel>();

            set.Bind(FindViewById<EditText>(Resource.Id.login_username)).To(vm => vm.Username);
            set.Bind(FindViewById<TextInputLayout>(Resource.Id.login_username_layout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Username");
            set.Bind(FindViewById<EditText>(Resource.Id.login_password)).To(vm => vm.Password);
            set.Bind(FindViewById<TextInputLayout>(Resource.Id.login_password_layout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Password");
            set.Bind(FindViewById<Button>(Resource.Id.login_btn_signin)).For("Click").To(vm => vm.Login);
            // The device id is what the administrator authorizes.
            set.Bind(FindViewById<TextView>(Resource.Id.login_lbl_device)).To(vm => vm.TextSource).WithConversion("Language", "Configure3");
            set.Bind(FindViewById<TextView>(Resource.Id.login_txt_device)).To(vm => vm.DeviceId);
            set.Bind(FindViewById<TextView>(Resource.Id.login_lbl_siteconfig)).To(vm => vm.TextSource).WithConversion("Language", "Configure7");
            set.Bind(FindViewById<TextView>(Resource.Id.login_lbl_siteconfig)).For("Click").To(vm => vm.GoToSiteConfig);
            // Sign-up is offered only in evaluation mode.
            set.Bind(FindViewById<TextView>(Resource.Id.login_lbl_signup)).To(vm => vm.TextSource).WithConversion("Language", "SignUp");
            set.Bind(FindViewById<TextView>(Resource.Id.login_lbl_signup)).For("Click").To(vm => vm.GoToRegisterCommand);
            set.Bind(FindViewById<TextView>(Resource.Id.login_lbl_signup)).For("Visibility").To(vm => vm.ShowRegisterUser).WithConversion("Visibility");

            set.Apply();
        }
    }
}
