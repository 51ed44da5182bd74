/*
 * Shows a tab page where the work request's observations are shown and edited. It is hosted in the
 * same tab layout and view pager as the other WorkRequestRootViewModel tabs. After binding, it
 * enables the host activity's up arrow, and the host must be an AppCompatActivity for the casts to
 * succeed.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.WorkRequest
{
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.navigation,
        ViewPagerResourceId = Resource.Id.viewpager,
        Title = "", ActivityHostViewModelType = typeof(WorkRequestRootViewModel))]
    public class WorkRequestDetailsView : MvxFragment<WorkRequestDetailsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.work_request_details, null);
            var set = this.CreateBindingSet<WorkRequestDetailsView, WorkRequestDetailsViewModel>();
            // The same EditText is bound twice: its text to WorkRequest.Observations, and its
            // Enabled state to CanEditDetails.
            set.Bind(view.FindViewById<EditText>(Resource.Id.DetailTextView)).For(v => v.Text).To(vm => vm.WorkRequest.Observations);
            set.Bind(view.FindViewById<EditText>(Resource.Id.DetailTextView)).For(v => v.Enabled).To(vm => vm.WorkRequest.CanEditDetails);
            // The bindings are only active after Apply, so the action bar setup that follows does
            // not depend on them.
            set.Apply();
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.Show();
            return view;
        }
    }
}
