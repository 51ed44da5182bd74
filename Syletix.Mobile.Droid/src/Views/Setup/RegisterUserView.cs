/*
 * Runs the Android user-registration screen. OnCreate loads the registration layout and binds each
 * EditText to a view-model field: username, password, confirm password, names, last name,
 * document, email and phone. It also binds each TextInputLayout hint to a localized string, which
 * the "Language" converter takes from TextSource using a key such as "Username". Two view-model
 * flags show or hide the password pair and the email field through the "Visibility" converter.
 * Both the sign-up button and the back key lead into view-model commands, so navigation away from
 * this screen goes through the view model.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;

namespace Syletix.Mobile.Droid.Views.Setup
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack once the user leaves it, and SingleTop
    /// reuses an instance already at the top instead of stacking a new one.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation, MainLauncher = false,
        Theme = "@style/Login.Theme.Dark", NoHistory = true, LaunchMode = LaunchMode.SingleTop)]
    public class RegisterUserView : MvxActivity<RegisterUserViewModel>
    {
        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            // The base call must come first, because it attaches the ViewModel and binding context
            // that CreateBindingSet relies on below.
            base.OnCreate(bundle);

            // Initializes Xamarin.Essentials with the application before any Essentials API is
            // reached from this screen.
            Xamarin.Essentials.Platform.Init(this.Application);
            SetContentView(Resource.Layout.activity_register_user);

            // The set only collects bindings; none of them takes effect until Apply is called at
            // the end.
            var set = this.CreateBindingSet<RegisterUserView, RegisterUserViewModel>();

            set.Bind(FindViewById<global::Android.Widget.EditText>(Resource.Id.usernames_edittext)).To(vm => vm.Username);
            // The constant after "Language" is the lookup key, so this hint shows whatever
            // TextSource returns for "Username".
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.usernames_layout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Username");
            set.Bind(FindViewById<global::Android.Widget.EditText>(Resource.Id.password)).To(vm => vm.Password);
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.passwordLayout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Password");
            // ShowPassword drives both the password layout and the confirm-password layout, so the
            // two always appear or hide together.
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.passwordLayout)).For("Visibility").To(vm => vm.ShowPassword).WithConversion("Visibility");
            set.Bind(FindViewById<global::Android.Widget.EditText>(Resource.Id.confirm_password)).To(vm => vm.ConfirmPassword);
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.confirmpasswordLayout)).For("Visibility").To(vm => vm.ShowPassword).WithConversion("Visibility");
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.confirmpasswordLayout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "ConfirmPassword");
            set.Bind(FindViewById<global::Android.Widget.EditText>(Resource.Id.names_edittext)).To(vm => vm.Names);
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.namesLayout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Names");
            set.Bind(FindViewById<global::Android.Widget.EditText>(Resource.Id.last_name_edittext)).To(vm => vm.Lastname);
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.lastNamesLayout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Lastname");
            set.Bind(FindViewById<global::Android.Widget.EditText>(Resource.Id.document_edittext)).To(vm => vm.Document);
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.documentLayout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Document");
            set.Bind(FindViewById<global::Android.Widget.EditText>(Resource.Id.email_edittext)).To(vm => vm.Email);
            // Only the email layout has a visibility flag; the phone and name fields are always
            // shown.
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.emailLayout)).For("Visibility").To(vm => vm.ShowEmail).WithConversion("Visibility");
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.emailLayout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Email");
            set.Bind(FindViewById<global::Android.Widget.EditText>(Resource.Id.phone_edittext)).To(vm => vm.Phone);
            set.Bind(FindViewById<Google.Android.Material.TextField.TextInputLayout>(Resource.Id.phoneLayout)).For(v => v.Hint).To(vm => vm.TextSource).WithConversion("Language", "Phone");
            // With no For target, a Button binds its click to the command, so a tap runs
            // SignupCommand.
            set.Bind(FindViewById<Android.Widget.Button>(Resource.Id.btnSignup)).To(vm => vm.SignupCommand);
            // A TextView has no default click target here, so "Click" is named explicitly to make
            // the label act as a link.
            set.Bind(FindViewById<Android.Widget.TextView>(Resource.Id.lblGoLogin)).For("Click").To(vm => vm.GoToLoginCommand);
            set.Bind(FindViewById<Android.Widget.Button>(Resource.Id.btnSignup)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "SignUp");
            set.Bind(FindViewById<Android.Widget.TextView>(Resource.Id.lblGoLogin)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "AlreadyMember");

            set.Apply();

            // Keeps the display awake while this activity is in the foreground.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        /// <summary>
        /// The base method is not called, so the back key does not simply finish the activity; it
        /// follows the same path as the "already a member" link.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.GoToLoginCommand.Execute();
        }
    }
}
