/*
 * Attachment screen for work requests that adds nothing of its own and hands its navigation and
 * attachment services straight to AttachmentsViewModel.
 */
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using MvvmCross.Navigation;


namespace Syletix.Mobile.Core.ViewModels
{
    public class WorkRequestAttachmentsViewModel : AttachmentsViewModel
    {
        public WorkRequestAttachmentsViewModel(IMvxNavigationService navigationService,
            IAttachmentService attachmentService) : base(navigationService, attachmentService)
        {
        }
    }
}
