/*
 * Shows a work-order task's instructive text as one tab page, bound to
 * WorkOrderTaskInstructiveViewModel. It inflates its layout and binds a single text view to the
 * view model's Instructive property. It then turns on the host activity's home/up button and shows
 * its action bar.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
    /// <summary>
    /// Placed as a tab in the tab layout and view pager of the activity hosting
    /// WorkOrderTaskFeedbackRootViewModel, with an empty tab title.
    /// </summary>
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewpager, Title = "", ActivityHostViewModelType = typeof(WorkOrderTaskFeedbackRootViewModel))]
    public class WorkOrderTaskInstructiveView : MvxFragment<WorkOrderTaskInstructiveViewModel>
    {
        

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflated with a null root; the fragment machinery attaches the returned view.
            var view = this.BindingInflate(Resource.Layout.view_workordertask_instructive, null);
          
            var set = this.CreateBindingSet<WorkOrderTaskInstructiveView, WorkOrderTaskInstructiveViewModel>();
            set.Bind(view.FindViewById<TextView>(Resource.Id.workordertask_instructive_textview)).For(v => v.Text).To(vm => vm.Instructive);
            // After the binding is applied, the following lines cast Activity to AppCompatActivity
            // and call SupportActionBar. The host must therefore be an AppCompatActivity with a
            // support action bar, or these calls throw.
            set.Apply();

            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            return view;

        }

        
    }
}
