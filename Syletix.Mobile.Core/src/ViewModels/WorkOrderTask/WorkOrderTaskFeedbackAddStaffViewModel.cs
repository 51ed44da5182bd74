/*
 * Lets the user pick a staff member for a work order task, with an execution date and time spent,
 * and hands the entry back to the page that opened it. Prepare either loads an existing entry,
 * whose values fill the fields, or starts a blank one. FindStaffCommand fills SelectedStaff from a
 * finder page. SaveCommand checks the fields, writes them into that same entry object and closes
 * with it as the result. Dates travel as dd/MM/yyyy text between the field, the date picker and
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using SyleBex.Support;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackAddStaffViewModel : BaseViewModel<WorkOrderTaskAddStaffDto, WorkOrderTaskStaffDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IStaffService _staffService;
        /// <summary>
        /// Entries already on the task. SaveCommand searches them for duplicates, so Prepare must
        /// receive a non-null list.
        /// </summary>
        private IList<WorkOrderTaskStaffDto> _staffs;
        /// <summary>
        /// The entry being edited or created. Prepare always sets it, and SaveCommand fills and
        /// returns this same object.
        /// </summary>
        private WorkOrderTaskStaffDto _staff;
        /// <summary>
        /// Stays true unless Prepare receives an existing entry, and only new entries get an
        /// assigned date on save.
        /// </summary>
        private bool _newStaff = true;
        /// <summary>
        /// Decides where FindStaffCommand looks for staff, so it must be set before that command
        /// runs.
        /// </summary>
        private WorkOrderDto _workOrder;

        #region Getter/Setter

        public StaffDto SelectedStaff { get; set; }
        /// <summary>
        /// Defaults to today. The picker and SaveCommand read this with ParseExact in the same
        /// format, so text in any other form throws there.
        /// </summary>
        public string ExecutionDate { get; set; } = DateTime.Today.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// Hour and minute text are kept apart in the view and joined into one number of hours on
        /// save.
        /// </summary>
        public string InsumedTimeHour { get; set; }
        public string InsumedTimeMinutes { get; set; }
        public bool CanEdit { get; set; }

        #endregion

        #region SetParameters/Initialization

        public WorkOrderTaskFeedbackAddStaffViewModel(IMvxNavigationService navigationService,
            IStaffService staffService)
        {
            _navigationService = navigationService;
            _staffService = staffService;
        }

        public override void Prepare(WorkOrderTaskAddStaffDto parameter)
        {
            _staff = parameter.Staff;
            _staffs = parameter.Staffs;
            _workOrder = parameter.WorkOrder;
            // Only the first task is checked, so Tasks must hold at least one item. Editing is
            // allowed when that task is editable and either needs no authorization or has one set
            // to true; a null authorization counts as not granted.
            CanEdit = parameter.Tasks[0].CanEdit && (!parameter.Tasks[0].WithAuthorization ||
                                                     (parameter.Tasks[0].Authorization.HasValue &&
                                                      parameter.Tasks[0].Authorization.Value));

            if (_staff != null)
            {
                // An existing entry fills every field, so the page opens with its saved values.
                SelectedStaff = _staff.Staff;

                if (_staff.ExecutionDate.HasValue)
                    ExecutionDate = _staff.ExecutionDate.Value.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                if (_staff.InsumedTime.HasValue)
                {
                    // The stored time is a single number of hours, turned back into the two text
                    // fields through GetHours and GetMinutes.
                    InsumedTimeHour = _staff.InsumedTime.Value.GetHours().ToString();
                    InsumedTimeMinutes = _staff.InsumedTime.Value.GetMinutes().ToString();
                }

                _newStaff = false;
            }
            else
            {
                _staff = new WorkOrderTaskStaffDto();
            }

            // The properties are plain auto-properties that raise no change events, so one refresh
            // tells the view about all the values set above.
            RaiseAllPropertiesChanged();
        }

        #endregion

        #region Navigation

        public ICommand FindStaffCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // When editing is not allowed, the command does nothing and shows no message.
                    if (CanEdit)
                    {
                        IList<EntityDto> staffs;

                        // Internal work orders offer every staff member, and those with a supplier
                        // offer that supplier's staff. Anything else gets an empty list. In both
                        // lookups a staff member with IsAvailable null or true is kept, and only
                        // false drops it.
                        if (_workOrder.Internal)
                        {
                            staffs = await ResponseBuilder.ExecuteAsync(async () =>
                            {
                                return (await _staffService.GetAll()).Where(w =>
                                        !w.IsAvailable.HasValue || (w.IsAvailable.HasValue && w.IsAvailable.Value))
                                    .Select(x => (EntityDto)x).ToList();
                            });
                        }
                        else if (_workOrder.Supplier != null)
                        {
                            staffs = await ResponseBuilder.ExecuteAsync(async () =>
                            {
                                return (await _staffService.GetBySupplierId(_workOrder.Supplier.Id)).Where(w =>
                                        !w.IsAvailable.HasValue || (w.IsAvailable.HasValue && w.IsAvailable.Value))
                                    .Select(x => (EntityDto)x).ToList();
                            });
                        }
                        else
                        {
                            staffs = new List<EntityDto>();
                        }

                        // The finder returns a list and its last item is taken. A null result or
                        // an item that is not a StaffDto leaves SelectedStaff null, which clears
                        // an earlier choice.
                        var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions,
                            IList<EntityDto>>(new EntityFinderOptions(staffs));

                        SelectedStaff = result?.LastOrDefault() as StaffDto;

                        await RaisePropertyChanged(() => SelectedStaff);
                    }
                });
            }
        }

        #endregion

        #region DatePicker

        public ICommand OnExecutionDatePickerCommand =>
            new MvxCommand(() =>
            {
                if (CanEdit)
                {
                    // The picker opens at the current date text. Cancelling keeps that date, and
                    // OK writes the chosen date back in the same format.
                    UserDialogs.Instance.DatePrompt(new DatePromptConfig()
                    {
                        SelectedDate = DateTime.ParseExact(ExecutionDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture),
                        CancelText = AppResources.Cancel,
                        OnAction = (result) =>
                        {
                            if (result.Ok)
                            {
                                ExecutionDate = result.SelectedDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                RaisePropertyChanged(() => ExecutionDate);
                            }
                        },
                        IsCancellable = true,
                    });
                }
            });
        #endregion

        #region Ok/Cancel

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if(SelectedStaff == null)
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Staff));
                        return;
                    }

                    // Only minutes above 59 are rejected, and hours have no upper bound here.
                    if (!string.IsNullOrEmpty(InsumedTimeMinutes) && double.Parse(InsumedTimeMinutes) > 59)
                    {
                        await UserDialogs.Instance.AlertAsync(AppResources.InvalidMinutes);
                        return;
                    }

                    var executionDate = DateTime.ParseExact(ExecutionDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                    // An entry counts as a duplicate when it has the same staff Id but a different
                    // Guid, and both its assigned date and its execution date equal the chosen
                    // date. Comparing Guids skips the entry being edited, whose staff keeps its
                    // own Guid. For example, an entry for staff Id 7 assigned and executed on the
                    // chosen day blocks saving staff 7 with another Guid for that day. One
                    // executed on a different day does not block it.
                    if (_staffs.Any(s => !s.Staff.Guid.Equals(SelectedStaff.Guid)
                                      && s.Staff.Id == SelectedStaff.Id
                                      && s.AssignedDate == executionDate.Date
                                      && (s.ExecutionDate.HasValue && s.ExecutionDate.Value == executionDate.Date)))
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.DuplicatedField, AppResources.Staff));
                        return;
                    }

                    // Empty fields count as zero.
                    double insumedTimeHour = !string.IsNullOrEmpty(InsumedTimeHour) ? double.Parse(InsumedTimeHour) : 0;
                    double insumedTimeMinutes = !string.IsNullOrEmpty(InsumedTimeMinutes) ? double.Parse(InsumedTimeMinutes) : 0;

                    _staff.Staff = SelectedStaff;

                    // Editing keeps the original assigned date, and only a new entry takes the
                    // execution date as its assigned date.
                    if (_newStaff)
                        _staff.AssignedDate = executionDate;

                    _staff.ExecutionDate = executionDate;
                    // Time is stored in hours, with minutes as a fraction: 2 hours and 30 minutes
                    // give 2 + 30/60 = 2.5.
                    _staff.InsumedTime = insumedTimeHour + (insumedTimeMinutes / 60);
                    _staff.ShowExecutionValues = true;
                    _staff.IsModified = true;

                    // The filled entry is this view model's result, while the Close command below
                    // returns without one.
                    await _navigationService.Close(this, _staff);
                });
            }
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
        #endregion
    }
}
