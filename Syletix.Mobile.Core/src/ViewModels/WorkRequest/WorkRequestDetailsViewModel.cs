/*
 * Shows one work request's details, read-only. Prepare stores the DTO passed in and raises change
 * notifications for all properties so the bound view refreshes. The Close command dismisses the
 * view without returning a result.
 */
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels.WorkRequest
{
    public class WorkRequestDetailsViewModel : BaseViewModel<WorkRequestDto>
    {

        readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// Replaced wholesale by Prepare, with no per-field notifications.
        /// </summary>
        public WorkRequestDto WorkRequest { get; set; }

        public WorkRequestDetailsViewModel(

            IMvxNavigationService navigationService                    )
        {
            _navigationService = navigationService;
        }
        public override void Prepare(WorkRequestDto workRequest)
        {
            WorkRequest = workRequest;
            RaiseAllPropertiesChanged();
        }

        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

    }
}
