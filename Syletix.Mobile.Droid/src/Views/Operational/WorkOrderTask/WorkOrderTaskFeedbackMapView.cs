using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
    /// <summary>
    /// Location tab inside the WorkOrderTaskFeedbackRootViewModel activity: updates the location
    /// or layout of the tasks' assets, for users who may edit assets.
    /// </summary>
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewpager, Title = "", ActivityHostViewModelType = typeof(WorkOrderTaskFeedbackRootViewModel))]
    public class WorkOrderTaskFeedbackMapView : MvxFragment<WorkOrderTaskFeedbackMapViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.WorkOrderTaskFeedbackMapView, null);

            var set = this.CreateBindingSet<WorkOrderTaskFeedbackMapView, WorkOrderTaskFeedbackMapViewModel>();
            set.Bind(view.FindViewById<Button>(Resource.Id.workOrderTaskMap_btn_update)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "UpdateGeolocalization");
            set.Bind(view.FindViewById<Button>(Resource.Id.workOrderTaskMap_btn_update)).For("Click").To(vm => vm.UpdateLocation);
            set.Bind(view.FindViewById<Button>(Resource.Id.workOrderTaskMap_btn_update)).For("Visibility").To(vm => vm.CanEdit).WithConversion("Visibility");
            set.Apply();

            return view;
        }
    }
}
