/*
 * Drives a form that adds a task to a work order, working on a clone of the task passed in so
 * edits stay off the original until saving. Each Find command loads candidates from a service,
 * opens the shared entity finder screen and keeps the first entity it returns. Picking an asset
 * clears the part and traceable, and picking a part clears the traceable. SaveCommand validates
 * the selections, writes them and the planned date onto the clone, rejects a task already in the
 * work order, saves it and closes the screen with it as the result.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.Constants;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyleBex.ViewModel;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ActivityToDate;

namespace Syletix.Mobile.Core.ViewModels.WorkOrder
{
    /// <summary>
    /// Takes a WorkOrderAddTaskDto on navigation and returns the saved WorkOrderTaskDto when it
    /// closes after a successful save; Close returns no result.
    /// </summary>
    public class WorkOrderAddTaskViewModel : BaseViewModel<WorkOrderAddTaskDto, WorkOrderTaskDto>
    {
        #region Properties

        /// <summary>
        /// Set only after Initialize has loaded the labels, then raised as a property change.
        /// </summary>
        public bool Initialized { get; set; } = false;
        /// <summary>
        /// Starts as an empty configuration so alerts that read Labels.Asset or Labels.Task before
        /// Initialize finishes don't dereference a null Labels object.
        /// </summary>
        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();

        /// <summary>
        /// Selections are plain auto-properties with no notification of their own; each command
        /// that sets one calls RaisePropertyChanged itself afterward.
        /// </summary>
        public AssetDto SelectedAsset { get; set; }
        public PartDto SelectedPart { get; set; }
        public TraceableDto SelectedTraceable { get; set; }
        public TaskDto SelectedTask { get; set; }
        public EntityDto SelectedUrgencyLevel { get; set; }

        /// <summary>
        /// Kept as text in dd/MM/yyyy with the invariant culture and defaulting to today; the date
        /// picker and SaveCommand both parse it with this exact format, so text in any other form
        /// makes ParseExact throw.
        /// </summary>
        public string PlannedDate { get; set; } = DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        /// <summary>
        /// True only when Prepare received no task to copy; SaveCommand then requires an urgency
        /// level.
        /// </summary>
        public bool ShowUrgencyLevel { get; set; }
        /// <summary>
        /// True only when the chosen part has its Traceable flag set; reset to false whenever the
        /// asset changes.
        /// </summary>
        public bool ShowTraceable { get; set; }

        #endregion

        #region Fields

        private readonly IMvxNavigationService _navigationService;
        private readonly IWorkOrderService _workOrderService;
        private readonly IParameterService _parameterService;
        private readonly IAssetService _assetService;
        private readonly IAssetPartService _assetPartService;
        private readonly ITaskService _taskService;
        private readonly ITraceableService _traceableService;
        private readonly ILabelService _labelService;

        /// <summary>
        /// _workOrder supplies the Id and the existing task list for the duplicate check;
        /// _workOrderTask is the working copy that SaveCommand fills and returns.
        /// </summary>
        private WorkOrderDto _workOrder;
        private WorkOrderTaskDto _workOrderTask;

        #endregion

        #region Constructors

        public WorkOrderAddTaskViewModel(IMvxNavigationService navigationService,
            IWorkOrderService workOrderService,
            IParameterService parameterService,
            IAssetService assetService,
            IAssetPartService assetPartService,
            ITaskService taskService,
            ITraceableService traceableService,
            ILabelService labelService)
        {
            _navigationService = navigationService;
            _workOrderService = workOrderService;
            _parameterService = parameterService;
            _assetService = assetService;
            _assetPartService = assetPartService;
            _taskService = taskService;
            _traceableService = traceableService;
            _labelService = labelService;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new command instance. Parts are looked up per
        /// asset, so picking an asset clears the part, the traceable and the traceable flag.
        /// </summary>
        public ICommand FindAssetCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var assets = await ResponseBuilder.ExecuteAsync(() => _assetService.GetAll(false));

                    var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                        new EntityFinderOptions(assets.Select(x => (EntityDto)x).ToList()));

                    // Only the first entry of the returned list is used; a null result, an empty
                    // list or an entity that is not an AssetDto leaves the asset null.
                    SelectedAsset = result?.FirstOrDefault() as AssetDto;
                    SelectedPart = null;
                    SelectedTraceable = null;
                    ShowTraceable = false;

                    await RaisePropertyChanged(nameof(SelectedAsset));
                    await RaisePropertyChanged(nameof(SelectedPart));
                    await RaisePropertyChanged(nameof(SelectedTraceable));
                    await RaisePropertyChanged(nameof(ShowTraceable));
                });
            }
        }

        /// <summary>
        /// Parts are fetched by the selected asset's Id, so an asset must be picked first;
        /// otherwise an alert names the asset field and nothing is loaded.
        /// </summary>
        public ICommand FindPartCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (SelectedAsset != null)
                    {
                        var parts = await ResponseBuilder.ExecuteAsync(() => _assetPartService.GetByAssetId(SelectedAsset.Id));

                        var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                            new EntityFinderOptions(parts.Select(x => (EntityDto)x).ToList()));

                        SelectedPart = result?.FirstOrDefault() as PartDto;
                        SelectedTraceable = null;
                        // Example: a part with Traceable false hides the traceable picker and
                        // leaves the traceable null, while a null part also hides it.
                        ShowTraceable = SelectedPart != null && SelectedPart.Traceable;

                        await RaisePropertyChanged(nameof(SelectedPart));
                        await RaisePropertyChanged(nameof(SelectedTraceable));
                        await RaisePropertyChanged(nameof(ShowTraceable));
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.MustCompleteField, Labels.Asset));
                    }
                });
            }
        }

        public ICommand FindTraceableCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Traceables are looked up by both the selected asset Id and the selected part
                    // Id.
                    var traceables = await ResponseBuilder.ExecuteAsync(() => _traceableService.GetByStructure(SelectedAsset.Id, SelectedPart.Id));

                    var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                        new EntityFinderOptions(traceables.Select(x => (EntityDto)x).ToList()));

                    SelectedTraceable = result?.FirstOrDefault() as TraceableDto;

                    await RaisePropertyChanged(nameof(SelectedTraceable));
                });
            }
        }

        public ICommand FindTaskCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var tasks = await ResponseBuilder.ExecuteAsync(() => _taskService.GetAll());

                    var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                        new EntityFinderOptions(tasks.Select(x => (EntityDto)x).ToList()));

                    SelectedTask = result?.FirstOrDefault() as TaskDto;

                    await RaisePropertyChanged(nameof(SelectedTask));
                });
            }
        }

        public ICommand FindUrgencyCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var uertgencyLevels = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("NU"));

                    var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                        new EntityFinderOptions(uertgencyLevels.Select(x => (EntityDto)x).ToList()));

                    // Unlike the other finders the result stays a plain EntityDto; SaveCommand
                    // later casts it to ParameterDto, which yields null if the finder returned
                    // another type.
                    SelectedUrgencyLevel = result?.FirstOrDefault();

                    await RaisePropertyChanged(nameof(SelectedUrgencyLevel));
                });
            }
        }

        /// <summary>
        /// A synchronous command: DatePrompt shows the dialog and OnAction writes the chosen date
        /// back later.
        /// </summary>
        public ICommand OnPlannedDatePickerCommand
            => new MvxCommand(() =>
            {
                // The current PlannedDate text seeds the picker, so it must still be in dd/MM/yyyy
                // form here.
                UserDialogs.Instance.DatePrompt(new DatePromptConfig
                {
                    SelectedDate = DateTime.ParseExact(PlannedDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                    CancelText = AppResources.Cancel,
                    OnAction = result =>
                    {
                        // Cancelling leaves PlannedDate untouched; a confirmed date is stored back
                        // in the same text format and raised to the view.
                        if (result.Ok)
                        {
                            PlannedDate = result.SelectedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                            RaisePropertyChanged(() => PlannedDate);
                        }
                    },
                    IsCancellable = true
                });
            });

        #endregion

        #region Overridden Methods

        /// <summary>
        /// With no task passed in, a blank WorkOrderTaskDto is used and the urgency level becomes
        /// required. Only the asset is pre-selected from the copy; part, task and traceable start
        /// empty.
        /// </summary>
        public override void Prepare(WorkOrderAddTaskDto parameter)
        {
            _workOrder = parameter.WorkOrder;
            _workOrderTask = parameter.Task != null ?
                parameter.Task.Clone() as WorkOrderTaskDto : new WorkOrderTaskDto();

            SelectedAsset = _workOrderTask.Asset;
            ShowUrgencyLevel = parameter.Task == null;

            // NewTask reuses the copied task as a template: its Id is reset to 0 and its
            // scheduling, execution, cost, staffing, traceable and attachment data are cleared,
            // while asset, part, task and work request are kept.
            if (parameter.NewTask)
            {
                _workOrderTask.Id = 0;
                _workOrderTask.ExpectedDate = null;
                _workOrderTask.ExpectedTime = null;
                _workOrderTask.RealizationDate = null;
                _workOrderTask.InsumedTime = null;
                _workOrderTask.Failure = null;
                _workOrderTask.Answer = null;
                _workOrderTask.Answers = null;
                _workOrderTask.Area = null;
                _workOrderTask.Shift = null;
                _workOrderTask.Project = null;
                _workOrderTask.LaborCost = 0;
                _workOrderTask.SupplyCost = 0;
                _workOrderTask.Pending = 0;
                _workOrderTask.Canceled = false;
                _workOrderTask.MeasurementValue = null;
                _workOrderTask.Details = null;
                _workOrderTask.According = null;
                _workOrderTask.Traceable = null;
                _workOrderTask.Specialties = null;
                _workOrderTask.Staffs = null;
                _workOrderTask.Supplies = null;
                _workOrderTask.TimeHistory = null;
                _workOrderTask.ReferentialCost = null;
                _workOrderTask.Attachments = null;
                _workOrderTask.Shift = null;
            }

            // Prepare is not async, so these notifications are fired without being awaited.
            RaisePropertyChanged(() => SelectedAsset);
            RaisePropertyChanged(() => ShowUrgencyLevel);
        }

        /// <summary>
        /// Runs base initialization first, then loads the label configuration and sets Initialized.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            var labels = await _labelService.Get().ConfigureAwait(false);

            Labels = labels;
            Initialized = true;
            await RaisePropertyChanged(() => Initialized);
        }

        #endregion

        #region IViewResultModel

        /// <summary>
        /// Closes without a result, so the caller receives no task.
        /// </summary>
        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

        /// <summary>
        /// Checks run in the order asset, part, task, urgency level (only when shown) and planned
        /// date, stopping at the first missing field with an alert; the traceable is optional.
        /// </summary>
        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            if (SelectedAsset == null)
            {
                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, Labels.Asset));
                return;
            }

            if (SelectedPart == null)
            {
                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.Part));
                return;
            }

            if (SelectedTask == null)
            {
                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, Labels.Task));
                return;
            }

            if (ShowUrgencyLevel && SelectedUrgencyLevel == null)
            {
                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.UrgencyLevel));
                return;
            }

            if (string.IsNullOrEmpty(PlannedDate))
            {
                await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.PlannedDate));
                return;
            }

            // The selections reach the working task only after every check passes, so a failed
            // validation leaves the copy unchanged.
            _workOrderTask.Asset = SelectedAsset;
            _workOrderTask.Part = SelectedPart;
            _workOrderTask.Traceable = SelectedTraceable;
            _workOrderTask.Task = SelectedTask;

            // A task with no work request is stored as preventive and gets a new ActivityToDate
            // carrying the urgency level plus an Order of 1000; a task tied to a work request is
            // stored as a request type and keeps its existing ActivityToDate and Order.
            if (_workOrderTask.WorkRequest == null)
            {
                _workOrderTask.TaskTypeId = (int)LstWorkOrderTypeEnum.Preventiva;
                _workOrderTask.ActivityToDate = new ActivityToDateDto
                {
                    UrgencyLevel = SelectedUrgencyLevel as ParameterDto
                };
                _workOrderTask.Order = 1000;
            }
            else
            {
                _workOrderTask.TaskTypeId = (int)LstWorkOrderTypeEnum.Solicitud;
            }

            // The planned and expected dates are both parsed from the same text, which must still
            // be in dd/MM/yyyy form.
            _workOrderTask.PlannedDate = DateTime.ParseExact(PlannedDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            _workOrderTask.ExpectedDate = DateTime.ParseExact(PlannedDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);

            var saved = await ResponseBuilder.ExecuteAsync(async () =>
            {
                // A duplicate is an existing task with the same asset, part and task Ids, the same
                // traceable if one is picked, and the same work request if this task has one.
                // Example: an existing task with asset 5, part 7, task 9 and no traceable matches
                // a new one with those Ids and no traceable, but not one with traceable 3, because
                // the existing traceable Id is null.
                if (_workOrder.Tasks.Exists(x => x.Asset.Id == SelectedAsset.Id && x.Part?.Id == SelectedPart.Id && x.Task?.Id == SelectedTask.Id &&
                    (SelectedTraceable == null || (SelectedTraceable != null && x.Traceable?.Id == SelectedTraceable.Id)) &&
                    ((_workOrderTask.WorkRequest != null && x.WorkRequest?.Id == _workOrderTask.WorkRequest?.Id) || _workOrderTask.WorkRequest == null)))
                {
                    await UserDialogs.Instance.AlertAsync(string.Format(AppResources.DuplicatedTask, Labels.Task));
                    return false;
                }

                // Reached only for a non-duplicate; the task is sent with the work order Id, and
                // the lambda then reports true.
                await _workOrderService.NewWorkOrderTask(_workOrderTask, _workOrder.Id);

                return true;
            }, true);

            // The screen closes with the task only once it was saved, so a duplicate stays on the form.
            if (saved)
                await _navigationService.Close(this, _workOrderTask);
        });

        #endregion
    }
}
