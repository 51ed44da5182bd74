/*
 * A modal editor for one specialty line of a work order task. Prepare loads an existing specialty
 * into hour, minute and amount text fields, or creates an empty specialty. FindSpecialtyCommand
 * lets the user pick a specialty from the parameters fetched with the "CS" key through the entity
 * finder. SaveCommand checks the fields, turns hours and minutes into a fractional hour count, and
 * closes the view returning the specialty object, while Close returns no result.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using SyleBex.Support;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using SyleBex.ViewModel;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackAddSpecialtyViewModel : BaseViewModel<WorkOrderTaskAddSpecialtyDto, WorkOrderTaskSpecialtyDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IParameterService _parameterService;
        private List<WorkOrderTaskSpecialtyDto> _specialties;
        private WorkOrderTaskSpecialtyDto _specialty;

        public ParameterDto SelectedSpecialty { get; set; }
        public string Amount { get; set; }
        public string ExpectedTimeHour { get; set; }
        public string ExpectedTimeMinutes { get; set; }
        public bool CanEdit { get; set; }

        public WorkOrderTaskFeedbackAddSpecialtyViewModel(IMvxNavigationService navigationService, IParameterService parameterService)
        {
            _navigationService = navigationService;
            _parameterService = parameterService;
        }

        public override void Prepare(WorkOrderTaskAddSpecialtyDto parameter)
        {
            _specialty = parameter.Specialty;
            _specialties = parameter.Specialties;
            // Editing is blocked whenever the first task needs authorization, whatever the
            // authorization value is. Only Tasks[0] is read, so Tasks needs at least one element.
            CanEdit = parameter.Tasks[0].CanEdit && !parameter.Tasks[0].WithAuthorization;

            if (_specialty != null)
            {
                SelectedSpecialty = _specialty.Specialty;
                Amount = _specialty.Amount.ToString();
                // The stored expected time is shown as separate hour and minute fields, which
                // SaveCommand joins again.
                ExpectedTimeHour = _specialty.ExpectedTime.GetHours().ToString();
                ExpectedTimeMinutes = _specialty.ExpectedTime.GetMinutes().ToString();
            }
            else
            {
                _specialty = new WorkOrderTaskSpecialtyDto();
            }

            // The properties are plain auto-properties, so the view is refreshed once after they
            // are all set.
            RaiseAllPropertiesChanged();
        }

        public ICommand FindSpecialtyCommand => new MvxAsyncCommand(async () =>
        {
            // When editing is not allowed, the command does nothing.
            if (CanEdit)
            {
            var specialties = await ResponseBuilder.ExecuteAsync(async () =>
                 (await _parameterService.GetAll("CS")).Select(x => x as EntityDto).ToList());
            // The finder gets every parameter returned for "CS", plus the specialties already on
            // the task as its second list.
            var newSpecialties = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(specialties,
                _specialties.Select(y => y.Specialty as EntityDto).ToList()));
            // The last entry returned wins. A null or empty result, or an entry that is not a
            // ParameterDto, sets SelectedSpecialty to null.
            SelectedSpecialty = newSpecialties?.LastOrDefault() as ParameterDto;
            await RaisePropertyChanged(() => SelectedSpecialty);
            }
        });

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (SelectedSpecialty == null)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Specialty));
                        return;
                    }

                    if (string.IsNullOrEmpty(Amount))
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Quantity));
                        return;
                    }

                    // A zero quantity is rejected. The text is parsed with the current culture.
                    if (Double.Parse(Amount) == 0)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldLesserEqual0Error, AppResources.Quantity));
                        return;
                    }

                    // Minutes above 59 are rejected, while hours have no upper bound. Blank
                    // minutes count as 0.
                    if (!string.IsNullOrEmpty(ExpectedTimeMinutes) && Double.Parse(ExpectedTimeMinutes) > 59)
                    {
                        await UserDialogs.Instance.AlertAsync(AppResources.InvalidMinutes);
                        return;
                    }

                    var expectedTimeHour = !string.IsNullOrEmpty(ExpectedTimeHour) ? Double.Parse(ExpectedTimeHour) : 0;
                    var expectedTimeMinutes = !string.IsNullOrEmpty(ExpectedTimeMinutes) ? Double.Parse(ExpectedTimeMinutes) : 0;
                    // Updates the specialty
                    _specialty.Specialty = SelectedSpecialty;
                    // The amount is stored as an integer count.
                    _specialty.Amount = !string.IsNullOrEmpty(Amount) ? Int32.Parse(Amount) : 0;
                    // Example: 2 hours and 30 minutes give 2 + 30 / 60 = 2.5.
                    _specialty.ExpectedTime = expectedTimeHour + (expectedTimeMinutes / 60);
                    await _navigationService.Close(this, _specialty);
                });
            }
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Closes the view without returning a specialty.
                    await _navigationService.Close(this);
                });
            }
        }
    }
}
