/*
 * A view model for the screen where a user gives feedback on one or more tasks of a work order:
 * task state, realization date and time, consumed time, failure, answers, project, area, shift,
 * costs, measurement and asset stop. Prepare must run first, because it stores the navigation
 * parameter's task list and sets the multiple-task flag. Initialize then loads the user and labels
 * and works out edit and feedback rights. It fills the fields from the first task and picks the
 * starting state, whose setter recomputes which sections are visible. The play and stop commands
 * add and close time-history entries directly on the task objects, sometimes only after a QR scan
 * of the asset. SaveCommand checks the input, writes the edited values onto clones and sends them
 * to the work order service.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using User = Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Messaging;
using SyleBex.Support;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using ZXing;
using ZXing.Mobile;
using Result = ZXing.Result;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    /// <summary>
    /// The form's data lives in bindable properties, and most of their setters raise no change
    /// notification. Code that changes them therefore calls RaisePropertyChanged itself, or leaves
    /// it to the RaiseAllPropertiesChanged call at the end of Initialize. Every command property is
    /// expression-bodied, so each read builds a new command instance.
    /// </summary>
    public class WorkOrderTaskFeedbackDetailsViewModel : BaseViewModel<WorkOrderTaskFeedbackDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        private readonly IUserService _userService;
        private readonly ILabelService _labelService;
        private readonly IParameterService _parameterService;
        private readonly IWorkOrderService _workOrderService;
        private readonly IAssetService _assetService;
        private readonly IAnswerByTaskService _answerByTaskService;
        /// <summary>
        /// Loaded in Initialize. ShowHideItems, the save checks, the play/stop command and the
        /// realization-date logic all dereference it, so none of them can run before Initialize has
        /// loaded it.
        /// </summary>
        private UserDto _user { get; set; }
        /// <summary>
        /// The navigation parameter as received. It is passed unchanged to the materials, tools,
        /// staff, specialties and instructive screens.
        /// </summary>
        private WorkOrderTaskFeedbackDto _workOrderTaskFeedback;
        /// <summary>
        /// Tasks taken from the parameter. Index 0 serves as the representative task in many
        /// places, so the code needs at least one element. The play/stop logic changes these
        /// objects in place, while saving works on clones of them.
        /// </summary>
        private List<WorkOrderTaskDto> _workOrderTasks;
        private int _workOrderId;
        /// <summary>
        /// True when more than one task is given. In that mode the per-task fields are neither
        /// filled nor shown, and every edit is applied to all tasks.
        /// </summary>
        private bool _isMultiple;
        /// <summary>
        /// Computed once in Initialize from CanEdit and the first task's authorization. It gates
        /// the state options, the play and stop buttons, and the editing of the realization date.
        /// </summary>
        private bool _canFeedback;
        private RadioButtonItem _taskState;
        private RadioButtonItem _assetStop;

        /// <summary>
        /// The setter runs ShowHideItems(true) and publishes a RootTabMessage: HideItems for
        /// CANCELED, ShowItems for any other value. The value must not be null, and _user must
        /// already be loaded, because ShowHideItems reads _user.HiddenOptions.
        /// </summary>
        public RadioButtonItem TaskState
        {
            get => _taskState;
            set
            {
                _taskState = value;
                ShowHideItems(true);
                _messenger.Publish(new RootTabMessage(this, value.Value == "CANCELED" ? MessageType.HideItems : MessageType.ShowItems));
            }
        }
        /// <summary>
        /// One of the two entries of AssetStopOptions. SaveCommand treats the asset as stopped only
        /// when its Value is "TRUE".
        /// </summary>
        public RadioButtonItem AssetStop
        {
            get => _assetStop;
            set
            {
                _assetStop = value;
                RaisePropertyChanged(() => AssetStop);
            }
        }
        /// <summary>
        /// Set to true in Initialize, after the first TaskState assignment and before the
        /// enablement of the realization date is computed.
        /// </summary>
        public bool Initialized { get; set; }
        /// <summary>
        /// Filled in Initialize in the fixed order ACTIVE, PENDING, CANCELED. Initialize picks the
        /// starting state by index 0, 1 or 2, so this order must not change.
        /// </summary>
        public List<RadioButtonItem> TaskStates { get; set; } = new List<RadioButtonItem>();
        public bool ShowTaskState { get; set; }
        public bool ShowExpectedDate { get; set; }
        public bool ShowPlannedDate { get; set; }
        public bool ShowAssetStop { get; set; }
        public bool ShowFailure { get; set; }
        public bool ShowAnswers { get; set; }
        public bool ShowDetails { get; set; }
        public bool ShowSupplyCost { get; set; }
        public bool ShowLaborCost { get; set; }
        public bool ShowProject { get; set; }
        public bool ShowArea { get; set; }
        public bool ShowShift { get; set; }
        public bool ShowTaskDetails { get; set; }
        /// <summary>
        /// Computed from ShowTaskDetails and has no notification of its own, so a binding to it
        /// refreshes only through a full property refresh.
        /// </summary>
        public bool ShowTaskDetailsNegated => !ShowTaskDetails;
        public bool ShowTraceable { get; set; }
        public bool ShowRequest { get; set; }
        public bool ShowActivityToDate { get; set; }
        public bool ShowLayout { get; set; }
        public bool ShowMeasurementValue { get; set; }
        public bool ShowFailureAnswer { get; set; }
        public bool ShowAppropiation { get; set; }
        public bool ShowCosts { get; set; }
        public bool ShowPlay { get; set; }
        public bool ShowStop { get; set; }
        public bool ShowPlayStop { get; set; }
        /// <summary>
        /// Both flags are set by EnableRealizationDateAndInsumedTime. The date and time picker
        /// commands return without doing anything while EnableRealizationDate is false.
        /// </summary>
        public bool EnableRealizationDate { get; set; }
        public bool EnableInsumedTime { get; set; }
        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();
        /// <summary>
        /// Stays true until Initialize replaces it with the user's edit permission for the work
        /// order task option.
        /// </summary>
        public bool CanEdit { get; set; } = true;
        public bool ShowRealizationDate { get; set; } = true;
        public string Asset { get; set; }
        public string Part { get; set; }
        public string Traceable { get; set; }
        public string Task { get; set; }
        public string Petitioner { get; set; }
        public string RequestDetails { get; set; }
        public string ActivityToDateDetails { get; set; }
        public string Layout { get; set; }
        public string ExpectedDate { get; set; }
        public string PlannedDate { get; set; }
        /// <summary>
        /// The date is kept as "dd/MM/yyyy" and the time as "HH:mm", both in the invariant culture,
        /// and an empty string means unset. SaveCommand joins them and parses the result with
        /// "dd/MM/yyyy HH:mm", so the formats written here, in the pickers and in PlayStop must
        /// stay the same.
        /// </summary>
        public string RealizationDateDate { get; set; }
        public string RealizationDateTime { get; set; }
        /// <summary>
        /// Free-text numbers. SaveCommand parses them with double.Parse in the current culture,
        /// rejects more than 59 minutes and turns the pair into hours.
        /// </summary>
        public string InsumedTimeHours { get; set; }
        public string InsumedTimeMinutes { get; set; }
        /// <summary>
        /// Filled only for a single task whose Task has a measurement unit. Otherwise it stays null
        /// and is not saved.
        /// </summary>
        public string MeasurementValue { get; set; }
        public string MeasurementUnit { get; set; }
        public ParameterDto SelectedFailure { get; set; }
        /// <summary>
        /// Held as EntityDto so the finder screen can use it. SaveCommand casts each entry back
        /// with "as ParameterDto", so an entry of any other type would be saved as null.
        /// </summary>
        public IList<EntityDto> SelectedAnswers { get; set; }
        public ParameterDto SelectedProject { get; set; }
        public ParameterDto SelectedArea { get; set; }
        public ParameterDto SelectedShift { get; set; }
        public string LaborCost { get; set; }
        public string SupplyCost { get; set; }
        public string Details { get; set; }
        public string AssetStopLabel { get; set; }
        /// <summary>
        /// Two entries: index 0 is Yes with Value "TRUE" and index 1 is No with Value "FALSE".
        /// Initialize selects between them by these indexes.
        /// </summary>
        public List<RadioButtonItem> AssetStopOptions { get; set; } = new List<RadioButtonItem>();

        /// <summary>
        /// Only stores the injected services. Nothing is loaded until Prepare and Initialize run.
        /// </summary>
        public WorkOrderTaskFeedbackDetailsViewModel
        (IMvxNavigationService navigationService,
            IMvxMessenger messenger,
            IUserService userService,
            ILabelService labelService,
            IParameterService parameterService,
            IWorkOrderService workOrderService,
            IAssetService assetService,
            IAnswerByTaskService answerByTaskService
        )
        {
            _navigationService = navigationService;
            _messenger = messenger;
            _userService = userService;
            _labelService = labelService;
            _parameterService = parameterService;
            _workOrderService = workOrderService;
            _assetService = assetService;
            _answerByTaskService = answerByTaskService;
        }

        /// <summary>
        /// Runs before Initialize in the MvvmCross lifecycle. It needs parameter.Tasks and
        /// parameter.WorkOrder to be non-null. With an empty task list, _isMultiple is false and
        /// every later access to _workOrderTasks[0] throws.
        /// </summary>
        public override void Prepare(WorkOrderTaskFeedbackDto parameter)
        {
            _workOrderTaskFeedback = parameter;
            _workOrderTasks = parameter.Tasks;
            _workOrderId = parameter.WorkOrder.Id;
            _isMultiple = _workOrderTasks.Count > 1;
        }

        public override async Task Initialize()
        {
            // ConfigureAwait(false) lets the rest of this method, including the property
            // notifications, continue away from the original context.
            _user = await _userService.Get().ConfigureAwait(false);
            Labels = await _labelService.Get().ConfigureAwait(false);
            CanEdit = _user.CanEdit(OptionMenu.WorkOrderTask);
            // The first task is marked editable only when it is the only task and the user may
            // edit.
            _workOrderTasks[0].CanEdit = !_isMultiple && CanEdit;
            // Feedback needs CanEdit plus, when the first task requires authorization, a granted
            // Authorization. A null Authorization counts as not granted. For example,
            // WithAuthorization true with Authorization null gives false, and WithAuthorization
            // false gives true. Only the first task is checked.
            _canFeedback = CanEdit && (_workOrderTasks[0].WithAuthorization ? (_workOrderTasks[0].WithAuthorization && _workOrderTasks[0].Authorization.HasValue ? _workOrderTasks[0].Authorization.Value : false) : true);

            // For one specific enterprise name the first caption reads Realized instead of Active.
            // The Value stays "ACTIVE" in both cases. All three options are enabled only when
            // feedback is allowed.
            TaskStates.Add(new RadioButtonItem { Caption = _user.Enterprise.ToLower() == "dalvovel" ? AppResources.Realized : AppResources.Active, Value = "ACTIVE", Enabled = _canFeedback });
            TaskStates.Add(new RadioButtonItem { Caption = AppResources.Pending, Value = "PENDING", Enabled = _canFeedback });
            TaskStates.Add(new RadioButtonItem { Caption = AppResources.Canceled, Value = "CANCELED", Enabled = _canFeedback });

            // Creating productivity news is the extra permission needed to change the asset-stop
            // choice.
            var hasPermission = _user.CanCreate(OptionMenu.ProductivityNews);
            // Both options share one condition. The choice can be changed only for a single task
            // that comes from a work request or an activity-to-date, by a user with that
            // permission and CanEdit.
            AssetStopOptions.Add(new RadioButtonItem
            {
                Caption = AppResources.Yes,
                Value = "TRUE",
                Enabled = ((!_isMultiple && (_workOrderTasks[0].WorkRequest != null || _workOrderTasks[0].ActivityToDate != null)) && hasPermission && CanEdit)
            });
            AssetStopOptions.Add(new RadioButtonItem
            {
                Caption = AppResources.No,
                Value = "FALSE",
                Enabled = ((!_isMultiple && (_workOrderTasks[0].WorkRequest != null || _workOrderTasks[0].ActivityToDate != null)) && hasPermission && CanEdit)
            });

            // The starting choice comes from the first task even when several tasks are given. In
            // multiple mode SaveCommand does not write it back.
            AssetStop = _workOrderTasks[0].AssetStop ? AssetStopOptions[0] : AssetStopOptions[1];
            AssetStopLabel = string.Format(AppResources.AssetStop, Labels.Asset);

            // Asset, Part, Task and Asset.Layout are dereferenced directly here, so a single task
            // must carry them. Traceable, WorkRequest and ActivityToDate may be null, and the
            // fields built from them then stay null.
            if (!_isMultiple)
            {
                Asset = _workOrderTasks[0].Asset.Description;
                Part = _workOrderTasks[0].Part.Description;
                Traceable = _workOrderTasks[0].Traceable?.Description;
                Task = _workOrderTasks[0].Task.Description;
                Petitioner = _workOrderTasks[0].WorkRequest?.Staff.Description;
                RequestDetails = _workOrderTasks[0].WorkRequest?.Observations;
                ActivityToDateDetails = _workOrderTasks[0].ActivityToDate?.Details;
                Layout = _workOrderTasks[0].Asset.Layout.Path;
                // The expected and planned dates are display-only and use the current culture. The
                // realization fields below use the invariant culture because the pickers and
                // SaveCommand parse them back.
                ExpectedDate = _workOrderTasks[0].ExpectedDate.HasValue ? _workOrderTasks[0].ExpectedDate.Value.ToString("dd/MM/yyyy HH:mm") : "";
                PlannedDate = _workOrderTasks[0].PlannedDate.HasValue ? _workOrderTasks[0].PlannedDate.Value.ToString("dd/MM/yyyy HH:mm") : "";
                RealizationDateDate = _workOrderTasks[0].RealizationDate.HasValue ? _workOrderTasks[0].RealizationDate.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : "";
                RealizationDateTime = _workOrderTasks[0].RealizationDate.HasValue ? _workOrderTasks[0].RealizationDate.Value.ToString("HH:mm", CultureInfo.InvariantCulture) : "";
                // Both fields are derived from the stored InsumedTime through GetHours and
                // GetMinutes, and both are empty when no time is stored.
                InsumedTimeHours = _workOrderTasks[0].InsumedTime.HasValue ? _workOrderTasks[0].InsumedTime.Value.GetHours().ToString() : "";
                InsumedTimeMinutes = _workOrderTasks[0].InsumedTime.HasValue ? _workOrderTasks[0].InsumedTime.Value.GetMinutes().ToString() : "";

                if (_workOrderTasks[0].Task.MeasurementUnit != null)
                {
                    MeasurementValue = _workOrderTasks[0].MeasurementValue.HasValue ? _workOrderTasks[0].MeasurementValue.Value.ToString() : "";
                    // The result is the unit's description followed by the three bounds. For
                    // example, unit "kg" with bounds 10, 20 and 30 gives "kg (10/20/30)".
                    MeasurementUnit = $"{_workOrderTasks[0].Task.MeasurementUnit.Description} ({_workOrderTasks[0].Task.LowerBound}/{_workOrderTasks[0].Task.MediumBound}/{_workOrderTasks[0].Task.UpperBound})";
                }

                SelectedFailure = _workOrderTasks[0].Failure;
                // The answers are cast to EntityDto so the finder and SelectedAnswers can hold
                // them.
                SelectedAnswers = _workOrderTasks[0].Answers.Select(x => (EntityDto)x).ToList();
                SelectedProject = _workOrderTasks[0].Project;
                SelectedArea = _workOrderTasks[0].Area;
                SelectedShift = _workOrderTasks[0].Shift;
                LaborCost = _workOrderTasks[0].LaborCost.HasValue ? _workOrderTasks[0].LaborCost.Value.ToString() : "";
                SupplyCost = _workOrderTasks[0].SupplyCost.HasValue ? _workOrderTasks[0].SupplyCost.Value.ToString() : "";
                Details = _workOrderTasks[0].Details;
            }
            else
            {
                // With several tasks, answers start as an empty list. Failure, project, area and
                // shift stay null, so nothing is preselected.
                SelectedAnswers = new List<EntityDto>();
            }

            // A canceled task starts as CANCELED, Pending 0 as ACTIVE and Pending 1 as PENDING. A
            // task that is not canceled and has any other Pending value leaves TaskState
            // unassigned.
            if (!_isMultiple)
            {
                if (_workOrderTasks[0].Canceled)
                {
                    // Each assignment goes through the TaskState setter, which computes the
                    // visibility flags and publishes the tab message.
                    TaskState = TaskStates[2];
                }
                else if (_workOrderTasks[0].Pending == 0)
                {
                    TaskState = TaskStates[0];
                }
                else if (_workOrderTasks[0].Pending == 1)
                {
                    TaskState = TaskStates[1];
                }
            }
            else
            {
                // Several tasks always start in the ACTIVE state, whatever their stored states
                // are.
                TaskState = TaskStates[0];
            }

            Initialized = true;

            // The realization date can be edited only when no task has a first time-history entry.
            // For example, a single recorded play on any task locks the date and the consumed time
            // for the whole group.
            var enableRealizationDate = _workOrderTasks.Count(t => t.TimeHistory.FirstOrDefault() != null) == 0;
            // No notifications are raised here because RaiseAllPropertiesChanged follows.
            await EnableRealizationDateAndInsumedTime(enableRealizationDate, false);

            // Refreshes every binding at once, which covers the many properties set above without
            // notification.
            await RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Derives every section's visibility from TaskState, the user's HiddenOptions, multiple
        /// mode and the first task. ACTIVE shows the editable sections unless the user hides them.
        /// The other states show only the state, dates, details and informational sections of the
        /// task.
        /// </summary>
        public void ShowHideItems(bool raiseProperties = false)
        {
            if (TaskState.Value == "ACTIVE")
            {
                // Each flag is true unless HiddenOptions contains the matching option. Date,
                // asset-stop and per-task sections also need a single task.
                ShowTaskState = !_user.HiddenOptions.Any(x => x.Option == Option.WOTState);
                ShowExpectedDate = !_user.HiddenOptions.Any(x => x.Option == Option.WOTExpectedDate) && !_isMultiple;
                ShowPlannedDate = !_user.HiddenOptions.Any(x => x.Option == Option.WOTPlannedDate) && !_isMultiple;
                ShowAssetStop = !_user.HiddenOptions.Any(x => x.Option == Option.WOTAssetStop) && !_isMultiple;
                ShowFailure = !_user.HiddenOptions.Any(x => x.Option == Option.WOTFailure);
                ShowAnswers = !_user.HiddenOptions.Any(x => x.Option == Option.WOTAnswers);
                ShowDetails = !_user.HiddenOptions.Any(x => x.Option == Option.WOTDetails);
                ShowSupplyCost = !_user.HiddenOptions.Any(x => x.Option == Option.WOTSupplyCost);
                ShowLaborCost = !_user.HiddenOptions.Any(x => x.Option == Option.WOTLaborCost);
                ShowArea = !_user.HiddenOptions.Any(x => x.Option == Option.WOTArea);
                ShowProject = !_user.HiddenOptions.Any(x => x.Option == Option.WOTProject);
                ShowShift = !_user.HiddenOptions.Any(x => x.Option == Option.WOTShift);
                ShowMeasurementValue = !_user.HiddenOptions.Any(x => x.Option == Option.WOTMeasurementValue);
                ShowTaskDetails = !_isMultiple;
                ShowTraceable = !_isMultiple && _workOrderTasks[0].Traceable != null;
                ShowRequest = !_isMultiple && _workOrderTasks[0].WorkRequest != null;
                ShowActivityToDate = !_isMultiple && _workOrderTasks[0].ActivityToDate != null;
                ShowLayout = !_isMultiple;
                ShowRealizationDate = true;
                // Combines the user's hidden setting, computed above, with single-task mode and
                // the presence of a measurement unit.
                ShowMeasurementValue = ShowMeasurementValue && !_isMultiple && _workOrderTasks[0].Task.MeasurementUnit != null;
                // A group is shown when any of its fields is shown. For example, ShowAppropiation
                // is true if any of project, area or shift is visible.
                ShowFailureAnswer = ShowFailure || ShowAnswers;
                ShowAppropiation = ShowProject || ShowArea || ShowShift;
                ShowCosts = ShowLaborCost || ShowSupplyCost;

                // Counts the tasks that have at least one running time-history entry.
                var runningTasks = _workOrderTasks.Count(t => t.TimeHistory.Exists(h => h.IsRunning));

                if (runningTasks == 0)
                {
                    // When nothing is running and the first task already has a realization date,
                    // neither play nor stop is offered.
                    if (_workOrderTasks[0].RealizationDate.HasValue)
                    {
                        ShowPlay = false;
                        ShowStop = false;
                        ShowPlayStop = ShowPlay || ShowStop;
                    }
                    else
                    {
                        // Play is offered only when feedback is allowed and the device preference
                        // "hasRunningTasks" is false. A missing preference counts as false.
                        ShowPlay = _canFeedback && !Preferences.Get("hasRunningTasks", false);
                        ShowStop = false;
                        ShowPlayStop = (ShowPlay || ShowStop) && CanEdit;
                    }
                }
                else if (runningTasks > 0)
                {
                    ShowPlay = false;
                    ShowStop = _canFeedback;
                    ShowPlayStop = (ShowPlay || ShowStop) && CanEdit;
                }
            }
            else
            {
                // For PENDING and CANCELED, the editable sections and both timer buttons are
                // switched off.
                ShowTaskState = !_user.HiddenOptions.Any(x => x.Option == Option.WOTState);
                ShowExpectedDate = !_user.HiddenOptions.Any(x => x.Option == Option.WOTExpectedDate) && !_isMultiple;
                ShowPlannedDate = !_user.HiddenOptions.Any(x => x.Option == Option.WOTPlannedDate) && !_isMultiple;
                ShowDetails = !_user.HiddenOptions.Any(x => x.Option == Option.WOTDetails);
                ShowTaskDetails = !_isMultiple;
                ShowTraceable = !_isMultiple && _workOrderTasks[0].Traceable != null;
                ShowRequest = !_isMultiple && _workOrderTasks[0].WorkRequest != null;
                ShowActivityToDate = !_isMultiple && _workOrderTasks[0].ActivityToDate != null;
                ShowLayout = !_isMultiple;
                ShowRealizationDate = false;
                ShowAssetStop = false;
                ShowMeasurementValue = false;
                ShowFailure = false;
                ShowAnswers = false;
                ShowSupplyCost = false;
                ShowLaborCost = false;
                ShowProject = false;
                ShowArea = false;
                ShowShift = false;
                ShowFailureAnswer = false;
                ShowAppropiation = false;
                ShowCosts = false;
                ShowAppropiation = false;
                ShowPlay = false;
                ShowStop = false;
            }

            // Only the listed properties are notified here. Flags such as ShowPlayStop,
            // ShowTaskState and ShowTaskDetails are not notified by this call.
            if (raiseProperties)
            {
                RaisePropertyChanged(() => ShowExpectedDate);
                RaisePropertyChanged(() => ShowRealizationDate);
                RaisePropertyChanged(() => ShowAssetStop);
                RaisePropertyChanged(() => ShowMeasurementValue);
                RaisePropertyChanged(() => ShowFailure);
                RaisePropertyChanged(() => ShowAnswers);
                RaisePropertyChanged(() => ShowSupplyCost);
                RaisePropertyChanged(() => ShowLaborCost);
                RaisePropertyChanged(() => ShowProject);
                RaisePropertyChanged(() => ShowArea);
                RaisePropertyChanged(() => ShowShift);
                RaisePropertyChanged(() => ShowFailureAnswer);
                RaisePropertyChanged(() => ShowAppropiation);
                RaisePropertyChanged(() => ShowCosts);
                RaisePropertyChanged(() => TaskState);
                RaisePropertyChanged(() => ShowPlay);
                RaisePropertyChanged(() => ShowStop);
            }
        }

        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

        /// <summary>
        /// Always opens the attachments of the first task, even when several tasks are given.
        /// </summary>
        public IMvxAsyncCommand AttachCommand => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Navigate<AttachmentsViewModel, IAttachableEntityDto>(_workOrderTasks[0]);
        });

        /// <summary>
        /// Offers the resource screens in an action sheet, and each of them receives the shared
        /// feedback parameter. Attachs does nothing unless exactly one task is given. Instructive
        /// does nothing unless the first task's Task has non-empty Details.
        /// </summary>
        public IMvxCommand AddResourcesCommand => new MvxCommand(() =>
        {
            var opts = new ActionSheetConfig()
                .SetTitle(AppResources.Resources ?? "")
                .SetCancel(AppResources.Cancel);

            opts.Add(AppResources.Materials, async () => await _navigationService.Navigate<WorkOrderTaskFeedbackMaterialViewModel, WorkOrderTaskFeedbackDto>(_workOrderTaskFeedback), null);
            opts.Add(AppResources.Tools, async () => await _navigationService.Navigate<WorkOrderTaskFeedbackToolViewModel, WorkOrderTaskFeedbackDto>(_workOrderTaskFeedback), null);
            opts.Add(AppResources.Staff, async () => await _navigationService.Navigate<WorkOrderTaskFeedbackStaffViewModel, WorkOrderTaskFeedbackDto>(_workOrderTaskFeedback), null);
            opts.Add(AppResources.Specialties, async () => await _navigationService.Navigate<WorkOrderTaskFeedbackSpecialtyViewModel, WorkOrderTaskFeedbackDto>(_workOrderTaskFeedback), null);
            opts.Add(AppResources.Attachs, async () =>
            {
                if (_workOrderTasks.Count == 1)
                    await _navigationService.Navigate<AttachmentsViewModel, IAttachableEntityDto>(_workOrderTasks[0]);
            });
            opts.Add(AppResources.Instructive, async () =>
            {
                if (!string.IsNullOrEmpty(_workOrderTasks[0].Task.Details))
                    await _navigationService.Navigate<WorkOrderTaskInstructiveViewModel, WorkOrderTaskFeedbackDto>(_workOrderTaskFeedback);
            });

            UserDialogs.Instance.ActionSheet(opts);
        }, () => true);

        /// <summary>
        /// Does nothing while the realization date is locked. The prompt starts on the current
        /// value, parsed with the same invariant "dd/MM/yyyy" format that is used to store it.
        /// </summary>
        public ICommand OnRealizationDatePickerCommand => new MvxCommand(() =>
        {
            if (!EnableRealizationDate)
                return;

            UserDialogs.Instance.DatePrompt(new DatePromptConfig
            {
                SelectedDate = string.IsNullOrEmpty(RealizationDateDate) ? (DateTime?)null : DateTime.ParseExact(RealizationDateDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        // Choosing a date by hand hides both timer buttons. The notifications are
                        // raised here because the callback runs after the command has returned.
                        RealizationDateDate = result.SelectedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                        ShowPlay = false;
                        ShowStop = false;
                        ShowPlayStop = ShowPlay || ShowStop;

                        RaisePropertyChanged(() => RealizationDateDate);
                        RaisePropertyChanged(() => ShowPlay);
                        RaisePropertyChanged(() => ShowStop);
                        RaisePropertyChanged(() => ShowPlayStop);
                    }
                },
                IsCancellable = true
            });
        });

        /// <summary>
        /// Does nothing while the realization date is locked. The stored "HH:mm" text is parsed
        /// back into a TimeSpan to preselect the prompt.
        /// </summary>
        public ICommand OnRealizationTimePickerCommand => new MvxCommand(() =>
        {
            if (!EnableRealizationDate)
                return;

            UserDialogs.Instance.TimePrompt(new TimePromptConfig
            {
                SelectedTime = string.IsNullOrEmpty(RealizationDateTime) ? (TimeSpan?)null : TimeSpan.Parse(RealizationDateTime),
                Use24HourClock = true,
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        // For a TimeSpan, "hh" is the hours component padded to two digits, so
                        // 14:05 is stored as "14:05". This matches the "HH:mm" format that
                        // SaveCommand parses.
                        RealizationDateTime = $"{result.SelectedTime:hh\\:mm}";
                        RaisePropertyChanged(() => RealizationDateTime);
                    }
                },
                IsCancellable = true
            });
        });

        /// <summary>
        /// The date is editable only when the caller allows it, feedback is allowed, and the
        /// BlockManualFeedback mobile option is missing or parses to false. bool.Parse accepts only
        /// "true" or "false", in any case. The consumed time follows the date, except that it is
        /// locked when automatic time by start and end is on and time by assigned operative is off.
        /// </summary>
        private async Task EnableRealizationDateAndInsumedTime(bool enable, bool raisePropertyChanged = false)
        {
            var automaticTimeByAssignedOperative = _user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.InsumedTimeStaffEqualTask && x.Enabled);
            var automaticTimeByStartAndEnd = _user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.AutomaticInsumedTimeStaff && x.Enabled);
            var blockManualFeedback = _user.MobileOptions.FirstOrDefault(x => x.OptionId == User.OptionMobile.BlockManualFeedback && !string.IsNullOrEmpty(x.Value));
            EnableRealizationDate = enable && _canFeedback && (blockManualFeedback == null || !bool.Parse(blockManualFeedback.Value));
            EnableInsumedTime = EnableRealizationDate;

            if (automaticTimeByStartAndEnd != null && automaticTimeByAssignedOperative == null)
            {
                EnableInsumedTime = false;
            }

            // Initialize passes false because it refreshes everything afterwards. PlayStop passes
            // true because nothing else refreshes these flags there.
            if (raisePropertyChanged)
            {
                await RaisePropertyChanged(() => EnableRealizationDate);
                await RaisePropertyChanged(() => EnableInsumedTime);
            }
        }

        /// <summary>
        /// Does nothing without CanEdit. Loads the "CF" parameters and lets the user pick one in
        /// the finder, and only the first item of the selection is kept.
        /// </summary>
        public ICommand FindFailureCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit)
            {
                var failures = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("CF"), false);

                var selection = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                    new EntityFinderOptions(failures.Select(x => (EntityDto)x).ToList())
                    );

                // If the finder returns null or an empty list, the failure is cleared to null
                // instead of being kept.
                SelectedFailure = selection?.FirstOrDefault() as ParameterDto;
                await RaisePropertyChanged(() => SelectedFailure);
            }
        });

        /// <summary>
        /// Does nothing without CanEdit. For a single task it first asks for the answers linked to
        /// that task's Task.
        /// </summary>
        public ICommand FindAnswersCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit)
            {
                var answers = await ResponseBuilder.ExecuteAsync(async () =>
                {
                    IList<ParameterDto> answers = null;

                    if (!_isMultiple)
                    {
                        answers = await _answerByTaskService.GetByTaskId(_workOrderTasks[0].Task.Id);
                    };

                    // Falls back to the general "RE" parameters when several tasks are given or
                    // when the single task has no linked answers.
                    if ((!_isMultiple && answers.Count == 0) || _isMultiple)
                    {
                        answers = await _parameterService.GetAll("RE");
                    }

                    return answers;
                }, false);

                // When the task allows a single answer, the finder opens with nothing preselected.
                // The third argument passed is the negation of AllowSingleAnswer. All of these
                // settings come from the first task.
                var selection = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                    new EntityFinderOptions(
                        answers.Select(x => (EntityDto)x).ToList(),
                        _workOrderTasks[0].Task.AllowSingleAnswer ? new List<EntityDto>() : SelectedAnswers,
                        !_workOrderTasks[0].Task.AllowSingleAnswer)
                    );

                // Unlike the other finders, a null result keeps the previous answers.
                if (selection != null)
                {
                    SelectedAnswers = selection;
                    await RaisePropertyChanged(() => SelectedAnswers);
                }
            }
        });

        /// <summary>
        /// Same pattern as the failure finder, using the "PY" parameters. A null or empty result
        /// clears SelectedProject.
        /// </summary>
        public ICommand FindProjectCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit)
            {
                var projects = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("PY"), false);

                var selection = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                    new EntityFinderOptions(projects.Select(x => (EntityDto)x).ToList())
                    );

                SelectedProject = selection?.FirstOrDefault() as ParameterDto;
                await RaisePropertyChanged(() => SelectedProject);
            }
        });

        /// <summary>
        /// Same pattern, using the "AR" parameters. A null or empty result clears SelectedArea.
        /// </summary>
        public ICommand FindAreaCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit)
            {
                var areas = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("AR"), false);

                var selection = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                    new EntityFinderOptions(areas.Select(x => (EntityDto)x).ToList())
                    );

                SelectedArea = selection?.FirstOrDefault() as ParameterDto;
                await RaisePropertyChanged(() => SelectedArea);
            }
        });

        /// <summary>
        /// Same pattern, using the "TU" parameters. A null or empty result clears SelectedShift.
        /// </summary>
        public ICommand FindShiftCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit)
            {
                var shifts = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("TU"), false);

                var selection = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                    new EntityFinderOptions(shifts.Select(x => (EntityDto)x).ToList())
                    );

                SelectedShift = selection?.FirstOrDefault() as ParameterDto;
                await RaisePropertyChanged(() => SelectedShift);
            }
        });

        /// <summary>
        /// The lambda returns true after a send and false when a check stops the save. All edits
        /// are written onto the objects returned by Clone, not onto _workOrderTasks.
        /// </summary>
        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            await ResponseBuilder.ExecuteAsync(async () =>
            {
                var workOrderTasks = _workOrderTasks.Select(x => x.Clone() as WorkOrderTaskDto).ToList();
                DateTime? realizationDate = null;
                var assetStop = AssetStop.Value == "TRUE";
                // Stays 0 for PENDING and CANCELED, so both states save no consumed time.
                double insumedTime = 0;

                if (TaskState.Value == "CANCELED" && string.IsNullOrEmpty(Details))
                {
                    UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Details)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                    // Every failed check shows a toast and returns false, which ends the save
                    // without sending anything and with no "Done".
                    return false;
                }

                // In ACTIVE the checks run in a fixed order: mandatory failure, answers and
                // project, each only when its system option is enabled, then the date, supplies
                // and minutes. The first failing check is the only one reported.
                if (TaskState.Value == "ACTIVE")
                {
                    if (_user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.WorkOrderFailureMandatory && x.Enabled) != null)
                    {
                        if (SelectedFailure == null)
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Failure)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                            return false;
                        }
                    }

                    if (_user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.WorkOrderAnswerMandatory && x.Enabled) != null)
                    {
                        if (SelectedAnswers == null || SelectedAnswers.Count == 0)
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Answers)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                            return false;
                        }
                    }

                    if (_user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.WorkOrderProjectMandatory && x.Enabled) != null)
                    {
                        if (SelectedProject == null)
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Project)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                            return false;
                        }
                    }

                    // The date checks run only when a realization date was entered.
                    if (!string.IsNullOrEmpty(RealizationDateDate))
                    {
                        // A stopped asset needs an explicit time as well as a date.
                        if (assetStop && string.IsNullOrEmpty(RealizationDateTime))
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.AssetStopEmptyDateError, Labels.Asset)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                            return false;
                        }

                        // An empty time becomes 00:00, so a date without a time means midnight of
                        // that day.
                        realizationDate = DateTime.ParseExact($"{RealizationDateDate} {(!string.IsNullOrEmpty(RealizationDateTime) ? RealizationDateTime : "00:00")}", "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);

                        // A date later than the device's current local time is rejected.
                        if (realizationDate > DateTime.Now)
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(AppResources.RealizationDateGreaterThanTodayError).SetDuration(3000).SetBackgroundColor(Color.Orange));
                            return false;
                        }

                        // With a date set, every non-tool supply of the first task must have a
                        // Consumed value. The first supply missing one is named in the toast.
                        if (_workOrderTasks[0].Supplies.Where(s => !s.Supply.IsTool).Count() > 0)
                        {
                            var emptyConsumed = false;
                            var supply = string.Empty;

                            foreach (var item in _workOrderTasks[0].Supplies.Where(s => !s.Supply.IsTool))
                            {
                                if (!item.Consumed.HasValue)
                                {
                                    emptyConsumed = true;
                                    supply = item.Supply.Description;
                                    break;
                                }
                            }

                            if (emptyConsumed)
                            {
                                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.ConsumedEmptyError, supply)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                                return false;
                            }
                        }
                    }

                    // Only the minutes are capped at 59. The hours have no upper limit, and both
                    // are parsed in the current culture.
                    if (!string.IsNullOrEmpty(InsumedTimeMinutes))
                    {
                        var minutes = double.Parse(InsumedTimeMinutes);
                        if (minutes > 59)
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(AppResources.InvalidMinutes).SetDuration(3000).SetBackgroundColor(Color.Orange));
                            return false;
                        }
                    }

                    // Hours plus minutes divided by 60. For example, "2" and "30" give 2.5, and an
                    // empty minutes field adds 0.
                    insumedTime = (!string.IsNullOrEmpty(InsumedTimeHours) ? double.Parse(InsumedTimeHours) : 0) + ((!string.IsNullOrEmpty(InsumedTimeMinutes) ? double.Parse(InsumedTimeMinutes) : 0) / 60);
                }
                else
                {
                    // PENDING and CANCELED record the current time as the realization date.
                    realizationDate = DateTime.Now;
                }

                // Checked for every state, on the first clone only. The toast appears only when
                // both longitude and latitude are missing.
                if (_user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.HacerObligatorioModificarGeolocalizacionActivo && x.Enabled) != null)
                {
                    if (!workOrderTasks[0].Longitude.HasValue && !workOrderTasks[0].Latitude.HasValue)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.ModifyAssetGeolocalizationMandatory, Labels.Asset)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                        return false;
                    }
                }

                // Also checked for every state and on the first clone only. It requires the Layout
                // property of that clone to be set.
                if (_user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.HacerObligatorioModificarLayoutActivo && x.Enabled) != null)
                {
                    if (workOrderTasks[0].Layout == null)
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.ModifyAssetLayoutMandatory, Labels.Asset, Labels.Layout)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                        return false;
                    }
                }

                foreach (var workOrderTask in workOrderTasks)
                {
                    // State, date, consumed time and details are written onto every clone whatever
                    // the state. Pending becomes 1 only for PENDING.
                    workOrderTask.Canceled = TaskState.Value == "CANCELED";
                    workOrderTask.Pending = TaskState.Value == "PENDING" ? 1 : 0;
                    workOrderTask.RealizationDate = realizationDate;
                    workOrderTask.InsumedTime = insumedTime;
                    workOrderTask.Details = Details;

                    if (TaskState.Value == "ACTIVE")
                    {
                        if (assetStop && workOrderTask.RealizationDate.HasValue)
                        {
                            // A stopped asset's realization date must come strictly after the
                            // activity's required date and the request's generated date. An equal
                            // value is also rejected. The toast shows the request's date whenever
                            // a WorkRequest exists, and otherwise the activity's date.
                            if ((workOrderTask.ActivityToDate != null && workOrderTask.RealizationDate <= workOrderTask.ActivityToDate.RequiredDate) ||
                                (workOrderTask.WorkRequest != null && workOrderTask.RealizationDate <= workOrderTask.WorkRequest.GenerateDate))
                            {
                                UserDialogs.Instance.Toast(new ToastConfig(
                                    workOrderTask.WorkRequest == null ?
                                    $"{AppResources.AssetStopDateLessThanRequired}: {workOrderTask.ActivityToDate.RequiredDate.ToString("dd/MM/yyyy HH:mm")}" :
                                    $"{AppResources.AssetStopDateLessThanGenerated}: {workOrderTask.WorkRequest.GenerateDate.ToString("dd/MM/yyyy HH:mm")}"
                                    ).SetDuration(3000).SetBackgroundColor(Color.Orange));
                                return false;
                            }
                        }

                        workOrderTask.Failure = SelectedFailure;
                        // Every clone gets the same failure, answers, project, area and shift.
                        workOrderTask.Answers = SelectedAnswers.Select(x => x as ParameterDto).ToList();
                        workOrderTask.Project = SelectedProject;
                        workOrderTask.Area = SelectedArea;
                        workOrderTask.Shift = SelectedShift;

                        // A cost is written only when it parses to more than 0. An empty or zero
                        // entry leaves the clone's existing value in place.
                        if (!string.IsNullOrEmpty(SupplyCost) && double.Parse(SupplyCost) > 0)
                        {
                            workOrderTask.SupplyCost = double.Parse(SupplyCost);
                        }

                        if (!string.IsNullOrEmpty(LaborCost) && double.Parse(LaborCost) > 0)
                        {
                            workOrderTask.LaborCost = double.Parse(LaborCost);
                        }

                        // The measurement value and the asset-stop flag are saved only for a
                        // single task. An empty measurement field keeps the stored value.
                        if (!_isMultiple)
                        {
                            if (workOrderTask.Task.MeasurementUnit != null && !string.IsNullOrEmpty(MeasurementValue))
                            {
                                workOrderTask.MeasurementValue = double.Parse(MeasurementValue);
                            }

                            workOrderTask.AssetStop = assetStop;
                        }
                    }
                }

                // Sends all clones together with the work order id. Nothing is sent if any earlier
                // check failed.
                await _workOrderService.FeedbackTasks(workOrderTasks, _workOrderId);

                // On Android the screen is closed by publishing a Close tab message. On other
                // platforms this view model is closed through navigation.
                if (Xamarin.Essentials.DeviceInfo.Platform.Equals(Xamarin.Essentials.DevicePlatform.Android))
                {
                    _messenger.Publish(new RootTabMessage(this, MessageType.Close));
                    return true;
                }

                await _navigationService.Close(this);
                return true;
            }, true);
        });

        /// <summary>
        /// The argument is true for play and false for stop. When BlockManualFeedback is set to a
        /// value that parses to true, a QR scan of the asset must succeed before the timer changes.
        /// </summary>
        public IMvxAsyncCommand<bool> PlayStopCommand => new MvxAsyncCommand<bool>(
            async (bool play) => {
                if (_user.MobileOptions.FirstOrDefault(x => x.OptionId == User.OptionMobile.BlockManualFeedback && !string.IsNullOrEmpty(x.Value) && bool.Parse(x.Value)) != null)
                {
                    ValidateQR(play);
                }
                else
                    await PlayStop(play);
            });

        /// <summary>
        /// Play opens a running entry on every task. Stop asks for a reason, closes the running
        /// entries and, when the work is finished, fills in the consumed time and the realization
        /// date and time.
        /// </summary>
        private async Task PlayStop(bool play)
        {
            if (play)
            {
                ShowPlay = false;
                ShowStop = _canFeedback;
                ShowPlayStop = ShowPlay || ShowStop;

                // Each new entry starts at the current time for the current user's staff. It
                // records whether it began as part of a group.
                foreach (var task in _workOrderTasks)
                    task.TimeHistory.Add(new WorkOrderTaskTimeHistoryDto
                    {
                        Date = DateTime.Now,
                        IsRunning = true,
                        Staff = _user.Staff,
                        New = true,
                        StartedAsMultiple = _isMultiple
                    });

                // Once a timer is running, the date and the consumed time are no longer edited by
                // hand.
                await EnableRealizationDateAndInsumedTime(false, true);
                await RaisePropertyChanged(() => ShowPlay);
                await RaisePropertyChanged(() => ShowStop);
                await RaisePropertyChanged(() => ShowPlayStop);
            }
            else
            {
                // Opens the pause screen. A null result means the user backed out.
                var pause = await _navigationService.Navigate<WorkOrderTaskFeedbackPauseTaskViewModel, object, WorkOrderTaskFeedbackPauseTaskDto>(new object());

                ShowPlay = false;
                ShowStop = false;

                if (pause != null)
                {
                    if (_isMultiple)
                    {
                        // Sum skips null expected times, so a task without one counts as 0.
                        var totalExpectedTime = _workOrderTasks.Sum(x => x.ExpectedTime).Value;

                        foreach (var task in _workOrderTasks.Where(t => t.TimeHistory.Exists(h => h.IsRunning)))
                        {
                            // Only the first running entry of each task is closed.
                            var history = task.TimeHistory.First(h => h.IsRunning);
                            // With several tasks, elapsed time is split by each task's share of
                            // the expected time. E.g. 1.5 h elapsed with expected times 2 and 1
                            // (total 3) gives 1.0 h and 0.5 h. With a zero total the split is even.
                            var share = totalExpectedTime > 0 ? (task.ExpectedTime ?? 0) / totalExpectedTime : 1.0 / _workOrderTasks.Count;
                            history.InsumedTime = CalculateInsumedTime(history.Date) * share;
                            history.IsRunning = false;
                            history.Reason = pause.Reason;
                            history.Modified = true;
                        }
                    }
                    else
                    {
                        var history = _workOrderTasks[0].TimeHistory.First(h => h.IsRunning);
                        // A single task gets the full elapsed time.
                        history.InsumedTime = CalculateInsumedTime(history.Date);
                        history.IsRunning = false;
                        history.Reason = pause.Reason;
                        history.Modified = true;
                    }

                    // When Paused is false the work counts as finished. The consumed time is then
                    // the sum of every history entry of every task, earlier sessions included, and
                    // the realization date and time become now.
                    if (!pause.Paused)
                    {
                        var insumeTime = _workOrderTasks.SelectMany(x => x.TimeHistory).Sum(x => x.InsumedTime);

                        InsumedTimeHours = insumeTime.GetHours().ToString();
                        InsumedTimeMinutes = insumeTime.GetMinutes().ToString();
                        RealizationDateDate = DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                        RealizationDateTime = DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture);

                        await RaisePropertyChanged(() => RealizationDateDate);
                        await RaisePropertyChanged(() => RealizationDateTime);
                        await RaisePropertyChanged(() => InsumedTimeHours);
                        await RaisePropertyChanged(() => InsumedTimeMinutes);
                    }
                    else
                    {
                        // A pause brings play back, and the running entries have already been
                        // closed above.
                        ShowPlay = true;
                    }
                }
                else
                {
                    // Backing out of the pause screen leaves the history unchanged and keeps stop
                    // visible.
                    ShowStop = true;
                }

                // Play stays hidden when feedback is not allowed, even after a pause.
                ShowPlay = ShowPlay && _canFeedback;
                ShowPlayStop = ShowPlay || ShowStop;

                await RaisePropertyChanged(() => ShowPlay);
                await RaisePropertyChanged(() => ShowStop);
                await RaisePropertyChanged(() => ShowPlayStop);
            }
        }

        /// <summary>
        /// Returns the time elapsed since the given date, in hours. A span between 30 and 60
        /// seconds is rounded up to one minute. For example, 45 s gives 1/60 h, 20 s gives about
        /// 0.0056 h, and 90 s gives 0.025 h.
        /// </summary>
        private double CalculateInsumedTime(DateTime date)
        {
            var totalTime = DateTime.Now - date;
            double totalMinutes;

            if (totalTime.TotalMilliseconds > 30000 && totalTime.TotalMilliseconds < 60000)
                totalMinutes = 1;
            else
                totalMinutes = totalTime.TotalMinutes;

            return totalMinutes / 60;
        }

        /// <summary>
        /// Opens the ZXing scanner with its default overlay and only QR codes allowed. A cancelled
        /// scan or empty text does nothing.
        /// </summary>
        private async Task ValidateQR(bool play)
        {
            var scanner = new MobileBarcodeScanner { UseCustomOverlay = false };
            var option = new MobileBarcodeScanningOptions
            {
                PossibleFormats = new List<BarcodeFormat>
                    {
                        BarcodeFormat.QR_CODE
                    }
            };
            var result = await scanner.Scan(option);

            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                // The scanned text is looked up as an asset key. The result's Id must equal the
                // Asset.Id of every task.
                var assetProductivityByPartDto = await _assetService.GetByKey(result.Text);

                if (assetProductivityByPartDto != null)
                {
                    // The first task whose asset does not match shows a toast and ends the check
                    // without touching any timer.
                    foreach (var t in _workOrderTasks)
                        if (t.Asset.Id != assetProductivityByPartDto.Id)
                        {
                            UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.AssetNotMatch, Labels.Assets)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                            return;
                        }

                    await PlayStop(play);
                }
                else
                {
                    // An unknown key shows a not-found toast and leaves the timers as they were.
                    UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.AssetNotFound, Labels.Asset)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                }
            }
        }
    }
}
