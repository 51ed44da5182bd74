/*
 * Shows a checklist's observations as text. Prepare copies Observations into Details and refreshes
 * every bound property, and Close dismisses the screen without passing anything back.
 */
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;

namespace Syletix.Mobile.Core.ViewModels.Checklist
{
    public class ChecklistObservationsViewModel : BaseViewModel<ChecklistDto>
    {
        private readonly IMvxNavigationService _navigationService;

        private ChecklistDto _checklist { get; set; }
        public string Details { get; set; }

        public ChecklistObservationsViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(ChecklistDto checklist)
        {
            _checklist = checklist;
            // The checklist passed in must not be null, because its Observations is read directly.
            this.Details = _checklist.Observations;
            this.RaiseAllPropertiesChanged();
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await _navigationService.Close(this);
                });
            }
        }
    }
}
