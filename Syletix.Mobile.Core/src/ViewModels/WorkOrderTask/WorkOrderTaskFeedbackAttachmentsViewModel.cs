/*
 * Attachment page for work order task feedback that adds nothing of its own. It passes the
 * navigation and attachment services to AttachmentsViewModel, which does all the work.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackAttachmentsViewModel : AttachmentsViewModel
    {
        public WorkOrderTaskFeedbackAttachmentsViewModel(IMvxNavigationService navigationService,
           IAttachmentService attachmentService) : base(navigationService, attachmentService)
        {
        }
    }
}
