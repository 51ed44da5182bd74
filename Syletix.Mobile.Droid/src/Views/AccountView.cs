/*
 * Shows the account screen as an MvvmCross fragment inside the main view model's content frame.
 * OnCreateView inflates the layout and binds each label's text to the view model's TextSource
 * through the Language converter, using a resource key. It also binds each label's click to a view
 * model command. The view model's LocationPermissionGranted is bound into this fragment's property
 * of the same name, whose setter calls LocationReceiver.ScheduleAlarm whenever it receives true.
 * Permission results are passed to Xamarin.Essentials before the base fragment sees them.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Droid.Services.Receiver;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Xamarin.Essentials;

namespace Syletix.Mobile.Droid.Views
{
    /// <summary>
    /// Hosted in content_frame of the MainViewModel activity, and the final true adds the fragment
    /// transaction to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class AccountView : MvxFragment<AccountViewModel>
    {
        /// <summary>
        /// Binding target for the view model flag, set by the binding at the end of OnCreateView
        /// rather than by this class.
        /// </summary>
        public bool LocationPermissionGranted
        {
            get
            {
                return _locationPermissionGranted;
            }
            set
            {
                // The flag is stored before the side effect; a false value only updates the flag
                // and schedules nothing.
                _locationPermissionGranted = value;
                if(value)
                {
                    // The receiver's static ApplicationContext is assigned from this fragment
                    // before ScheduleAlarm runs, and is reassigned on every true value.
                    LocationReceiver.ApplicationContext = Context;
                    LocationReceiver.ScheduleAlarm();
                }
            }
        }

        private bool _locationPermissionGranted = false;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // BindingInflate uses the fragment's binding context, and the null root means the view
            // is not attached to the container here.
            View view = this.BindingInflate(Resource.Layout.AccountView, null);
            var bindingSet = this.CreateBindingSet<AccountView, AccountViewModel>();
            // Set once from AppResources rather than bound, so a language change only shows here
            // when the view is recreated.
            Activity.Title = AppResources.ShortAccount;
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblVersion)).To(vm => vm.Version);
            // The Language converter receives TextSource with the key as parameter, so every label
            // below reads its text from one source by key.
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblDevelopedBy)).To(vm => vm.TextSource).WithConversion("Language", "DevelopedBy");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblTutorial)).For("Click").To(vm => vm.GoToHelp);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblTutorial)).To(vm => vm.TextSource).WithConversion("Language", "Help");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblVisitWeb)).For("Click").To(vm => vm.GoToSyletixWeb);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblVisitWeb)).To(vm => vm.TextSource).WithConversion("Language", "VisitPage");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblContactUs)).To(vm => vm.TextSource).WithConversion("Language", "ContactUs");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblContactUs)).For("Click").To(vm => vm.ContactUs);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblSendDiagnostic)).To(vm => vm.TextSource).WithConversion("Language", "SendDiagnostic");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblSendDiagnostic)).For("Click").To(vm => vm.SendDiagnostic);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblActiveMap)).For("Click").To(vm => vm.GoToMap);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblActiveMap)).To(vm => vm.TextSource).WithConversion("Language", "Location");
            // The whole location row is shown or hidden by converting the ShowLocation value
            // through the Visibility converter.
            bindingSet.Bind(view.FindViewById<LinearLayout>(Resource.Id.layoutActiveLocation)).For("Visibility").To(vm => vm.ShowLocation).WithConversion("Visibility");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblSignOut)).To(vm => vm.TextSource).WithConversion("Language", "SignOut");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblSignOut)).For("Click").To(vm => vm.Logout);
            bindingSet.Bind(this).For(v => v.LocationPermissionGranted).To(vm => vm.LocationPermissionGranted);
            // Apply must come after every Bind call, because the bindings only become active at
            // this point.
            bindingSet.Apply();

            ((AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.Show();

            return view;
        }

        /// <summary>
        /// Xamarin.Essentials needs these results to complete its pending permission requests, so
        /// they are forwarded before the base handler.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
