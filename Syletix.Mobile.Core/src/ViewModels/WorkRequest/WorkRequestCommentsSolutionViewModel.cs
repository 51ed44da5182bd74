/*
 * Shows a single work request's comments and solution, read-only. Prepare stores the DTO and
 * raises change notifications for all properties so bindings pick it up. Close pops this view
 * through the navigation service and returns no result.
 */
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels.WorkRequest
{
    public class WorkRequestCommentsSolutionViewModel : BaseViewModel<WorkRequestDto>
    {

        readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// Set only through Prepare.
        /// </summary>
        public WorkRequestDto WorkRequest { get; set; }

        public WorkRequestCommentsSolutionViewModel(
            IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;

        }
        public override void Prepare(WorkRequestDto workRequest)
        {
            WorkRequest = workRequest;
            // Prepare replaces the whole object, so every property is raised rather than just
            // WorkRequest.
            RaiseAllPropertiesChanged();
        }

        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

    }
}
