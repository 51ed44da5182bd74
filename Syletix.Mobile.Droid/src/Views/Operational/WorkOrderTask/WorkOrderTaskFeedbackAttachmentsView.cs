/*
 * Presents the work order task feedback attachments as one tab in the tab layout and view pager of
 * the activity that hosts WorkOrderTaskFeedbackRootViewModel. It reuses the shared AttachmentsView
 * behaviour.
 */
using Android.OS;
using Android.Views;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using Syletix.Mobile.Droid.Views.Common;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewpager, Title = "", ActivityHostViewModelType = typeof(WorkOrderTaskFeedbackRootViewModel))]
    public class WorkOrderTaskFeedbackAttachmentsView : AttachmentsView<WorkOrderTaskFeedbackAttachmentsViewModel>
    {
        /// <summary>
        /// Adds nothing of its own, because the base attachments view builds and returns the
        /// layout.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
