/*
 * Drives the screen for creating, editing or authorizing a single work request. Prepare keeps the
 * incoming WorkRequestDto and sets the title. Initialize then loads labels, the current user and
 * the field configuration, copies the DTO into bindable properties and derives the visibility and
 * edit flags. Picker and finder commands, and the index-based custom field methods, change those
 * properties while the user edits. SaveCommand validates them, writes them back into the same DTO,
 * saves it and closes the screen; Authorize instead sends an authorize or not-authorize decision
 * for the loaded request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField;
using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Messaging;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;
using AssetDto = Syletix.Mobile.Core.Infraestructure.Services.Models.AssetDto;
using StaffDto = Syletix.Mobile.Core.Infraestructure.Services.Models.StaffDto;

namespace Syletix.Mobile.Core.ViewModels
{
    public class WorkRequestViewModel : BaseViewModel<WorkRequestDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        private readonly IUserService _userService;
        private readonly IParameterService _parameterService;
        private readonly IWorkRequestService _workRequestService;
        private readonly IFieldConfigurationService _fieldConfigurationService;
        private readonly ICategoryService _categoryService;
        private readonly IAssetService _assetService;
        private readonly IStaffService _staffService;
        private readonly ILabelService _labelService;

        /// <summary>
        /// The DTO received in Prepare. Initialize fills it for new requests, SaveCommand writes
        /// the edited values back into it, and the same instance is passed to the details,
        /// attachments and comments screens.
        /// </summary>
        private WorkRequestDto _workRequest;
        /// <summary>
        /// Set in Initialize from the loaded field configuration and read by AddResourcesCommand to
        /// decide which entries the resources menu offers.
        /// </summary>
        private FieldConfigurationDto _attachmentFieldConfiguration;
        private FieldConfigurationDto _detailsFieldConfiguration;
        private FieldConfigurationDto _commentsSolutionFieldConfiguration;

        /// <summary>
        /// Built once in Prepare from the request number, or the generic work request text for
        /// unsaved requests.
        /// </summary>
        public string Title { get; private set; }
        /// <summary>
        /// True only when the request has no work order, the user may edit work requests and the
        /// attendant-only rule allows it; computed in Initialize and used to gate every per-field
        /// CanEdit flag.
        /// </summary>
        public bool CanEdit { get; set; }
        /// <summary>
        /// Copied from FromAuthorizationList in Prepare so the view can offer the Authorize
        /// command.
        /// </summary>
        public bool ShowAuthorize { get; set; }
        public bool Initialized { get; set; }
        private UserDto User { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        /// <summary>
        /// Kept as text for binding; SaveCommand turns it into the numeric Reading with
        /// double.Parse, so it must be a number in the device culture.
        /// </summary>
        public string OdometerValue { get; set; }
        public string CommentsSolution { get; set; }

        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();

        public bool ShowNumber { get; set; }
        public bool ShowPetitioner { get; set; }
        public bool ShowAttendant { get; set; }
        public bool ShowUrgencyLevel { get; set; }
        public bool CanEditUrgencyLevel { get; set; }
        public bool ShowAssetStop { get; set; }
        public bool CanEditAssetStop { get; set; }
        public bool CanEditPetitioner { get; set; }
        public bool CanEditAttendant { get; set; }
        public bool ShowProject { get; set; }
        public bool ShowProjectSeparator1 { get; set; }
        public bool ShowProjectSeparator2 { get; set; }
        public bool CanEditProject { get; set; }
        public bool ShowGenerationDate { get; set; }
        public bool ShowRequiredDate { get; set; }
        public bool CanEditRequiredDate { get; set; }
        public bool ShowOdometerValue { get; set; }
        public bool CanEditOdometerValue { get; set; }
        public bool CanEditDetails { get; set; }

        /// <summary>
        /// Defaults to the current moment for new requests and is overwritten from the DTO for
        /// existing ones. OnDatePickerCommand parses it back with the same dd/MM/yyyy HH:mm:ss
        /// pattern, so both formats must stay in step.
        /// </summary>
        public string GenerationDate { get; set; } = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Time and Date hold the required date split in two, in HH:mm and dd/MM/yyyy. SaveCommand
        /// joins them back into RequiredDate, and an empty Date means no required date at all.
        /// </summary>
        public string Time { get; set; } = DateTime.Now.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture);

        public string Date { get; set; } = DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

        public AssetDto SelectedAsset { get; set; }
        public EntityDto SelectedUrgency { get; set; }
        public EntityDto SelectedProject { get; set; }
        public StaffDto SelectedPetitioner { get; set; }
        public StaffDto SelectedAttendant { get; set; }
        /// <summary>
        /// Filled by Initialize with a Yes entry (value TRUE) at index 0 and a No entry (value
        /// FALSE) at index 1; AssetStop points at one of them.
        /// </summary>
        public List<RadioButtonItem> AssetStopOptions { get; set; } = new List<RadioButtonItem>();
        public RadioButtonItem AssetStop { get; set; }
        public string AssetStopLabel { get; set; }
        public IList<FieldConfigurationDto> FieldConfiguration { get; set; }

        /// <summary>
        /// Bindable copy of the request's custom fields. The picker and finder methods address
        /// entries by position in this collection, and SaveCommand rebuilds the DTO's list from it.
        /// </summary>
        public ObservableCollection<CustomFieldDto> CustomFields { get; set; }

        public WorkRequestViewModel(IMvxNavigationService navigationService, IMvxMessenger messenger, IParameterService parameterService, IAssetService assetService, IWorkRequestService workRequestService, IFieldConfigurationService fieldConfigurationService, ICategoryService categoryService, IStaffService staffService, IUserService userService, ILabelService labelService)
        {
            _navigationService = navigationService;
            _messenger = messenger;
            _userService = userService;
            _parameterService = parameterService;
            _assetService = assetService;
            _workRequestService = workRequestService;
            _fieldConfigurationService = fieldConfigurationService;
            _categoryService = categoryService;
            _labelService = labelService;
            _staffService = staffService;
        }

        /// <summary>
        /// Runs before Initialize and stores the request for it. Example: a saved request with Id
        /// 12 and Number 345 gets a title of the request acronym followed by " #345"; a request
        /// with Id 0 gets the plain work request title.
        /// </summary>
        public override void Prepare(WorkRequestDto workRequest)
        {
            _workRequest = workRequest;
            ShowAuthorize = workRequest.FromAuthorizationList;
            Title = workRequest != null && workRequest.Id > 0 ? $"{AppResources.WRAcronym} #{workRequest.Number}" : AppResources.WorkRequest;
        }

        /// <summary>
        /// Loads everything the screen needs and derives the flags. Field configuration must be
        /// loaded before the per-field lookups below, and CanEdit must be computed before every
        /// CanEdit flag that depends on it.
        /// </summary>
        public override async Task Initialize()
        {
            // ConfigureAwait(false) lets the rest of the method continue off the calling context;
            // nothing set below is announced to bindings until the RaiseAllPropertiesChanged call
            // at the end.
            Labels = await _labelService.Get().ConfigureAwait(false);
            
            User = await _userService.Get().ConfigureAwait(false);

            // A request with a category uses that category's field configuration; otherwise the
            // general configuration for the work request menu applies.
            FieldConfiguration = _workRequest.Category != null ? await _fieldConfigurationService.GetByCategoryId(_workRequest.Category.Id) : await _fieldConfigurationService.GetByOptionMenu(OptionMenu.WorkRequest);
            
            _attachmentFieldConfiguration = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRAttachments);
            _detailsFieldConfiguration = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRDetails);
            _commentsSolutionFieldConfiguration = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRCommentsSolution);

            // An existing request copies its stored values into the editable properties. A missing
            // RequiredDate leaves Date and Time empty, which SaveCommand later reads as no
            // required date.
            if (_workRequest != null && !_workRequest.IsNew)
            {
                SelectedPetitioner = _workRequest.Staff;
                SelectedAttendant = _workRequest.Attendant;
                GenerationDate = _workRequest.GenerateDate.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                SelectedAsset = _workRequest.Asset;
                OdometerValue = _workRequest.Reading?.ToString();
                SelectedProject = _workRequest.Project;
                SelectedUrgency = _workRequest.UrgencyLevel;
                Date = _workRequest.RequiredDate.HasValue ? _workRequest.RequiredDate.Value.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) : "";
                Time = _workRequest.RequiredDate.HasValue ? _workRequest.RequiredDate.Value.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture) : "";
                CommentsSolution = _workRequest.CommentsSolution;

                // The odometer is shown only when the asset records readings and the configuration
                // allows viewing it. New requests leave this false, so it stays hidden until
                // FindEquipmentCommand picks an asset that records readings.
                ShowOdometerValue = _workRequest.Asset.RecordReadings && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WROdometerValue && f.CanView) != null;
            }
            else
            {
                // A new request is stamped with the current user as petitioner and with the
                // current time as creation and generation date, and its Id is forced to 0.
                SelectedPetitioner = User.Staff;

                _workRequest.Id = 0;
                _workRequest.CreatedDate = DateTime.Now;
                _workRequest.GenerateDate = DateTime.Now;
                _workRequest.UserId = User.Id;
                _workRequest.Staff = User.Staff;

                // Default urgency: the category's level marked IsDefault when the category lists
                // any levels, otherwise the default of the NU parameter set from the parameter
                // service. If a category lists levels but none is marked default, SelectedUrgency
                // stays null.
                if (_workRequest.Category != null)
                {
                    if (_workRequest.Category.UrgencyLevels?.Count > 0)
                    {
                        SelectedUrgency = _workRequest.Category.UrgencyLevels.FirstOrDefault(u => u.IsDefault);
                    }
                    else
                    {
                        SelectedUrgency = await _parameterService.GetDefault("NU");
                    }
                }
                else
                {
                    SelectedUrgency = await _parameterService.GetDefault("NU");
                }
            }

            // Builds one custom field per configuration entry that has a custom field and can be
            // viewed. New requests get empty fields of the configured type; existing requests
            // reuse their stored field with the same Field value, and First throws if no such
            // field exists. Each result is passed through Configure before use.
            _workRequest.CustomFields = FieldConfiguration.Where(f => f.CustomField != null && f.CanView).Select(f => _workRequest.IsNew ? new CustomFieldDto { Field = f.CustomField.Value, FieldType = f.Type }.Configure() : _workRequest.CustomFields.First(c => c.Field == f.CustomField.Value).Configure()).ToList();

            CustomFields = new ObservableCollection<CustomFieldDto>(_workRequest.CustomFields);
            
            // True when the user's system options include the
            // WorkRequestOnlyAttendantCanAuthorizeEdit parameter and it is enabled.
            var onlyLaontCanAuthorizeEdit = User.SystemOptions.FirstOrDefault(s => s.Id == Infraestructure.Services.Models.User.SystemParameter.WorkRequestOnlyAttendantCanAuthorizeEdit && s.Enabled) != null;
            
            // Example: the option is enabled, the request is saved and has attendant Id 7, and the
            // user's staff Id is 5. The attendant check fails, so CanEdit is false even with edit
            // rights. With the option off, or with a new request, only the work order and
            // permission checks apply.
            CanEdit = _workRequest.WorkOrderId == null && User.CanEdit(OptionMenu.WorkRequest) && (onlyLaontCanAuthorizeEdit == false || (onlyLaontCanAuthorizeEdit && (_workRequest.IsNew || (_workRequest.Attendant != null && User.Staff.Id == _workRequest.Attendant.Id))));

            // Each Show flag needs a configuration entry for its field with CanView. Each CanEdit
            // flag also needs an entry with CanEdit, and it is false whenever CanEdit is false.
            // Example: project configured view-only gives ShowProject true and CanEditProject
            // false.
            ShowNumber = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRNumber && f.CanView) != null;
            ShowPetitioner = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRPetitioner && f.CanView) != null;
            CanEditPetitioner = CanEdit && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRPetitioner && f.CanEdit) != null;
            ShowAttendant = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRAttendant && f.CanView) != null;
            CanEditAttendant = CanEdit && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRAttendant && f.CanEdit) != null;
            ShowUrgencyLevel = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRUrgencyLevel && f.CanView) != null;
            ShowAssetStop = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRAssetStop && f.CanView) != null;
            CanEditAssetStop = CanEdit && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRAssetStop && f.CanEdit) != null;
            CanEditUrgencyLevel = CanEdit && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRUrgencyLevel && f.CanEdit) != null;
            ShowProject = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRProject && f.CanView) != null;
            CanEditProject = CanEdit && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRProject && f.CanEdit) != null;
            ShowGenerationDate = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRGenerationDate && f.CanView) != null;
            ShowRequiredDate = FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRRequiredDate && f.CanView) != null;
            CanEditRequiredDate = CanEdit && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRRequiredDate && f.CanEdit) != null;
            ShowOdometerValue = ShowOdometerValue && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WROdometerValue && f.CanView) != null;
            CanEditOdometerValue = CanEdit && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WROdometerValue && f.CanEdit) != null;
            // Exactly one of the two project separators is visible, depending on whether any
            // custom fields are shown.
            ShowProjectSeparator1 = CustomFields.Count != 0;
            ShowProjectSeparator2 = CustomFields.Count == 0;

            // Both radio options are enabled or disabled together by CanEditAssetStop.
            AssetStopOptions.Add(new RadioButtonItem
            {
                Caption = AppResources.Yes,
                Value = "TRUE",
                Enabled = CanEditAssetStop,
            });

            AssetStopOptions.Add(new RadioButtonItem
            {
                Caption = AppResources.No,
                Value = "FALSE",
                Enabled = CanEditAssetStop,
            });

            // Selects Yes when the request already marks the asset as stopped and No otherwise,
            // which also covers new requests.
            AssetStop = _workRequest.AssetStop ? AssetStopOptions[0] : AssetStopOptions[1];
            // Inserts the configured asset label into the localized asset stop caption.
            AssetStopLabel = string.Format(AppResources.AssetStop, Labels.Asset);
            
            Initialized = true;
            // Stored on the DTO as well as the view model so the flag travels with the request to
            // the details screen opened from AddResourcesCommand.
            CanEditDetails = _workRequest.CanEditDetails = CanEdit && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRDetails && f.CanEdit) != null;
            _workRequest.CanEdit = CanEdit;
            // The properties above are plain auto-properties without change notification, so one
            // bulk notification refreshes every binding at once.
            await RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Each read of this property builds a new command. The picker only changes Date; Time is
        /// edited separately by OnTimePickerCommand.
        /// </summary>
        public ICommand OnDatePickerCommand => new MvxCommand(() =>
        {
            if (!CanEditRequiredDate)
                return;

            // The selectable range runs from the generation date up to one year from now. An empty
            // Date opens the picker with no preset value.
            UserDialogs.Instance.DatePrompt(new DatePromptConfig
            {
                SelectedDate = string.IsNullOrEmpty(Date) ? (DateTime?)null : DateTime.ParseExact(Date, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture),
                MinimumDate = DateTime.ParseExact(GenerationDate, "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture),
                MaximumDate = DateTime.Now.AddYears(1),
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        // Only a confirmed choice is stored; cancelling leaves Date unchanged.
                        Date = result.SelectedDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        RaisePropertyChanged(() => Date);
                    }
                },
                IsCancellable = true
            });
        });

        public ICommand OnTimePickerCommand => new MvxCommand(() =>
        {
            if (!CanEditRequiredDate)
                return;

            // Time is parsed with TimeSpan.Parse, so a stored value of 14:05 opens the picker at
            // 14 hours and 5 minutes.
            UserDialogs.Instance.TimePrompt(new TimePromptConfig
            {
                SelectedTime = string.IsNullOrEmpty(Time) ? (TimeSpan?)null : TimeSpan.Parse(Time),
                Use24HourClock = true,
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        // The hh\:mm TimeSpan format writes two-digit hours and minutes, so 9
                        // hours 5 minutes becomes 09:05, matching the HH:mm pattern SaveCommand
                        // parses.
                        Time = $"{result.SelectedTime:hh\\:mm}";
                        RaisePropertyChanged(() => Time);
                    }
                },
                IsCancellable = true
            });
        });

        /// <summary>
        /// Builds an action sheet whose entries depend on the field configuration; each entry opens
        /// its screen with the same request DTO, so edits made there land on the object SaveCommand
        /// later saves.
        /// </summary>
        public IMvxCommand AddResourcesCommand => new MvxCommand(() =>
        {
            var actionSheetConfig = new ActionSheetConfig
            {
                Title = AppResources.Resources ?? "",
                Cancel = new ActionSheetOption(AppResources.Cancel)
            };

            if (_detailsFieldConfiguration.CanView)
            {
                actionSheetConfig.Add(AppResources.Details, async () => {
                    await _navigationService.Navigate<WorkRequestDetailsViewModel, WorkRequestDto>(_workRequest);
                });
            }

            if (_attachmentFieldConfiguration.CanView)
            {
                actionSheetConfig.Add(AppResources.Attachments, async () => {
                    await _navigationService.Navigate<AttachmentsViewModel, IAttachableEntityDto>(_workRequest);
                });
            }

            // Comments and solution are offered only for saved requests, and only when that field
            // may be viewed.
            if (!_workRequest.IsNew && _commentsSolutionFieldConfiguration.CanView)
            {
                actionSheetConfig.Add(AppResources.CommentsSolution, async () => {
                    await _navigationService.Navigate<WorkRequestCommentsSolutionViewModel, WorkRequestDto>(_workRequest);
                });
            }

            UserDialogs.Instance.ActionSheet(actionSheetConfig);
        });

        public IMvxAsyncCommand AttachCommand => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Navigate<AttachmentsViewModel, IAttachableEntityDto>(_workRequest);
        });

        /// <summary>
        /// Lets the user pick the asset. Nothing happens unless the request as a whole is editable.
        /// </summary>
        public ICommand FindEquipmentCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit)
            {
                // New requests restrict the asset list by the request's layout; saved requests
                // pass null instead.
                var assets = await ResponseBuilder.ExecuteAsync(() => _assetService.GetAll(true, _workRequest.IsNew ? _workRequest.Layout : null));

                // When the category lists asset types, an inclusive category keeps only assets of
                // those types and a non-inclusive one removes them. Example: types {1, 2};
                // inclusive keeps assets of type 1 or 2, exclusive keeps all the others.
                if (_workRequest.Category != null && _workRequest.Category.AssetTypes?.Count > 0)
                    assets = _workRequest.Category.InclusiveEquipmentType ? assets.Where(a => _workRequest.Category.AssetTypes.Any(at => at.Id == a.Type.Id)).ToList() : assets.Where(a => !_workRequest.Category.AssetTypes.Any(at => at.Id == a.Type.Id)).ToList();

                var assetsResult = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(assets.Select(x => (EntityDto)x).ToList()));
                // The first returned entity becomes the asset. A null or empty result, or a result
                // that is not an AssetDto, leaves SelectedAsset null.
                SelectedAsset = assetsResult?.FirstOrDefault() as AssetDto;
                // Visibility of the odometer follows the newly chosen asset, using the same rule
                // as Initialize.
                ShowOdometerValue = SelectedAsset != null && SelectedAsset.RecordReadings && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WROdometerValue && f.CanView) != null;
                
                await RaisePropertyChanged(() => SelectedAsset);
                await RaisePropertyChanged(() => ShowOdometerValue);
            }
        });

        public ICommand FindStaffCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEditPetitioner)
            {
                // Lists all staff as entities for the finder; the last entity returned becomes the
                // petitioner, and a null result clears it.
                var staffEntities = await ResponseBuilder.ExecuteAsync(async () => (await _staffService.GetAll()).Select(x => (EntityDto)x).ToList());
                var staffResult = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(staffEntities));
                SelectedPetitioner = staffResult?.LastOrDefault() as Infraestructure.Services.Models.StaffDto;
                await RaisePropertyChanged(() => SelectedPetitioner);
            }
        });

        public ICommand FindAttendantCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEditAttendant)
            {
                // Same flow as FindStaffCommand, but the list comes from GetAttendants and the
                // result sets the attendant.
                var staffEntities = await ResponseBuilder.ExecuteAsync(async () => (await _staffService.GetAttendants()).Select(x => (EntityDto)x).ToList());
                var staffResult = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(staffEntities));
                SelectedAttendant = staffResult?.LastOrDefault() as Infraestructure.Services.Models.StaffDto;
                await RaisePropertyChanged(() => SelectedAttendant);

            }
        });

        public ICommand FindUrgencyCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEditUrgencyLevel)
            {
                // Loads every level of the NU parameter set, then keeps only those whose Id
                // appears among the category's urgency levels when the category lists any.
                var urgencyLevels = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("NU"));
                
                if (_workRequest.Category != null && _workRequest.Category.UrgencyLevels?.Count > 0)
                    urgencyLevels = urgencyLevels.Where(u => _workRequest.Category.UrgencyLevels.Any(uu => uu.Id == u.Id)).ToList();

                var urgencyLevelsResult = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(urgencyLevels.Select(x => (EntityDto)x).ToList()));
                SelectedUrgency = urgencyLevelsResult?.FirstOrDefault();
                await RaisePropertyChanged(() => SelectedUrgency);
            }
        });

        public ICommand FindProjectCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEditProject)
            {
                // Projects come from the PY parameter set, narrowed by Id to the category's
                // projects when the category lists any; the first returned entity becomes the
                // project.
                var projects = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("PY"));
                
                if (_workRequest.Category != null && _workRequest.Category.Projects?.Count > 0)
                    projects = projects.Where(p => _workRequest.Category.Projects.Any(py => py.Id == p.Id)).ToList();

                var projectsResult = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(projects.Select(x => (EntityDto)x).ToList()));
                SelectedProject = projectsResult?.FirstOrDefault();
                await RaisePropertyChanged(() => SelectedProject);
            }
        });

        /// <summary>
        /// Called by the view with a position in CustomFields. The matching configuration is found
        /// by the field's Field value and decides two things: whether the dialog can be cancelled
        /// (not for required fields) and whether a time prompt follows.
        /// </summary>
        public void CustomFieldDatePicker(int customFieldIndex)
        {
            var fieldConfiguration = FieldConfiguration.First(f => f.CustomField != null && f.CustomField.Value == CustomFields[customFieldIndex].Field);
            
            UserDialogs.Instance.DatePrompt(new DatePromptConfig
            {
                SelectedDate = string.IsNullOrEmpty(CustomFields[customFieldIndex].IntermediateValue1) ? (DateTime?)null : DateTime.ParseExact(CustomFields[customFieldIndex].IntermediateValue1, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture),
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        // The date part is kept in IntermediateValue1 as dd/MM/yyyy; the time part
                        // of a DateTime field goes into IntermediateValue2.
                        CustomFields[customFieldIndex].IntermediateValue1 = result.SelectedDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        RaisePropertyChanged(() => CustomFields);
                        
                        // For DateTime fields the time prompt opens right after a confirmed date,
                        // so both parts are filled in one pass.
                        if (fieldConfiguration.Type == FieldType.DateTime)
                            CustomFieldTimePicker(customFieldIndex);
                    }
                },
                IsCancellable = !fieldConfiguration.Required
            });
        }

        /// <summary>
        /// Edits only the time part of a custom field. A blank or whitespace IntermediateValue2
        /// opens the prompt with no preset time.
        /// </summary>
        public void CustomFieldTimePicker(int customFieldIndex)
        {
            var fieldConfiguration = FieldConfiguration.First(f => f.CustomField != null && f.CustomField.Value == CustomFields[customFieldIndex].Field);

            UserDialogs.Instance.TimePrompt(new TimePromptConfig
            {
                SelectedTime = string.IsNullOrWhiteSpace(CustomFields[customFieldIndex].IntermediateValue2) ? (TimeSpan?)null : TimeSpan.Parse(CustomFields[customFieldIndex].IntermediateValue2),
                Use24HourClock = true,
                CancelText = AppResources.Cancel,
                OnAction = (result) =>
                {
                    if (result.Ok)
                    {
                        CustomFields[customFieldIndex].IntermediateValue2 = $"{result.SelectedTime:hh\\:mm}";
                        RaisePropertyChanged(() => CustomFields);
                    }
                },
                IsCancellable = !fieldConfiguration.Required
            });
        }

        /// <summary>
        /// Opens the entity finder over the configured options of a select field. For
        /// SelectMultiple fields the current Values are passed in as the starting selection and
        /// multiple selection is turned on.
        /// </summary>
        public async Task CustomFieldFindItem(int customFieldIndex)
        {
            var fieldConfiguration = FieldConfiguration.First(f => f.CustomField != null && f.CustomField.Value == CustomFields[customFieldIndex].Field);
            var itemResult = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>
            (
                new EntityFinderOptions
                (
                    fieldConfiguration.Options.Select(f => f.Clone() as EntityDto).ToList(),
                    fieldConfiguration.Type == FieldType.SelectMultiple ? CustomFields[customFieldIndex].Values : null,
                    fieldConfiguration.Type == FieldType.SelectMultiple
                )
            );
            
            // A single select stores only the Description of the first chosen entity in Value, and
            // a null result sets Value to null. Other types store the whole returned list in
            // Values.
            if (fieldConfiguration.Type == FieldType.Select)
                CustomFields[customFieldIndex].Value = itemResult?.FirstOrDefault().Description;
            else
                CustomFields[customFieldIndex].Values = itemResult;

            await RaisePropertyChanged(() => CustomFields);

        }

        /// <summary>
        /// Stores a yes/no answer as the lowercase text true or false in the field's Value.
        /// </summary>
        public async Task CustomFieldSetValidation(int customFieldIndex, bool result)
        {
            CustomFields[customFieldIndex].Value = result.ToString().ToLower();
            await RaisePropertyChanged(() => CustomFields);
        }

        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            // Time is combined only when Date is set. An empty Time with a Date set gives the
            // start of that day.
            _workRequest.RequiredDate = string.IsNullOrEmpty(Date) ? (DateTime?)null : string.IsNullOrEmpty(Time) ? DateTime.ParseExact(Date, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture) : DateTime.ParseExact($"{Date} {Time}", "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);

            // Checks run in a fixed order and the first failure shows a three-second orange toast
            // and stops the save, so the user sees one problem at a time and nothing is sent.
            if (FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRRequiredDate && f.Required) != null)
            {
                if (_workRequest.RequiredDate == null)
                {
                    UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.RequiredDate)).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
                    return;
                }
            }

            if (_workRequest.RequiredDate != null)
            {
                // RequiredDate carries minutes only, so the generation seconds are added and
                // milliseconds are dropped from the generation date before comparing. Example:
                // generated at 10:30:45.600; a required time of 10:30 the same day gives 10:30:45,
                // which is not earlier, so it passes; 10:29 gives 10:29:45 and is rejected.
                if (_workRequest.RequiredDate.Value.AddSeconds(_workRequest.GenerateDate.Second) < new DateTime(_workRequest.GenerateDate.Year, _workRequest.GenerateDate.Month, _workRequest.GenerateDate.Day, _workRequest.GenerateDate.Hour, _workRequest.GenerateDate.Minute, _workRequest.GenerateDate.Second))
                {
                    UserDialogs.Instance.Toast(new ToastConfig(AppResources.RequiredDateLessThanGenerationDate).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
                    return;   
                }
            }

            if (FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRUrgencyLevel && f.Required) != null)
            {
                if (SelectedUrgency == null)
                {
                    UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.UrgencyLevel)).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
                    return;
                }
            }
            
            // The asset is checked regardless of field configuration, because SaveCommand later
            // reads its Layout.
            if (SelectedAsset == null)
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, Labels.Asset)).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
                return;   
            }

            // The odometer is required only while it is visible and configured as required.
            if (ShowOdometerValue && FieldConfiguration.FirstOrDefault(f => f.Field == Option.WROdometerValue && f.Required) != null && string.IsNullOrEmpty(OdometerValue))
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.OdometerValue)).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
                return;   
            }
            
            if (FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRProject && f.Required) != null && SelectedProject == null)
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, Labels.Project)).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
                return;
            }

            // Each required custom field is checked according to its type. Date and DateTime
            // fields are judged by their intermediate parts, multi-selects by their Values list,
            // the listed simple types by Value; any other type is never flagged.
            foreach (var fieldConfiguration in FieldConfiguration.Where(f => f.CustomField != null && f.Required))
            {
                var customField = CustomFields.First(c => c.Field == fieldConfiguration.CustomField.Value);
                
                var errorField = false;
                
                switch (fieldConfiguration.Type)
                {
                    case FieldType.String:
                    case FieldType.Integer:
                    case FieldType.Double:
                    case FieldType.Select:
                        errorField = string.IsNullOrEmpty(customField.Value);
                        break;
                    case FieldType.Date:
                        errorField = string.IsNullOrEmpty(customField.IntermediateValue1);
                        break;
                    case FieldType.DateTime:
                        errorField = string.IsNullOrEmpty(customField.IntermediateValue1) || string.IsNullOrEmpty(customField.IntermediateValue2);
                        break;
                    case FieldType.SelectMultiple:
                        errorField = customField.Values == null || customField.Values.Count == 0;
                        break;
                }

                if (errorField)
                {
                    UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, fieldConfiguration.Label)).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
                    return;
                }
            }

            // Details are checked on the DTO itself because they are edited on the separate
            // details screen, which works on this same object.
            if (FieldConfiguration.FirstOrDefault(f => f.Field == Option.WRDetails && f.Required) != null && string.IsNullOrEmpty(_workRequest.Observations))
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Details)).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
                return;
            }

            // From here every check has passed, so the edited values are written into the DTO. The
            // layout always follows the chosen asset.
            _workRequest.Asset = SelectedAsset;
            _workRequest.Staff = SelectedPetitioner;
            _workRequest.Attendant = SelectedAttendant;
            _workRequest.Layout = SelectedAsset.Layout;
            // An empty odometer becomes a null Reading; other text is parsed as a double in the
            // current culture.
            _workRequest.Reading = string.IsNullOrEmpty(OdometerValue) ? (double?) null : double.Parse(OdometerValue);
            // Project and urgency are rewrapped as new ParameterDto objects that carry only Id and
            // Description.
            _workRequest.Project = SelectedProject == null ? null : new ParameterDto { Id = SelectedProject.Id, Description = SelectedProject.Description };
            _workRequest.UrgencyLevel = SelectedUrgency == null ? null : new ParameterDto { Id = SelectedUrgency.Id, Description = SelectedUrgency.Description };
            _workRequest.AssetStop = AssetStop.Value == "TRUE";
            // Each custom field is passed through ConstructValue before the list replaces the
            // DTO's custom fields.
            _workRequest.CustomFields = CustomFields.Select(c => c.ConstructValue()).ToList();

            await ResponseBuilder.ExecuteAsync(async () =>
            {
                await _workRequestService.Save(_workRequest);
                // Closing sits inside the same delegate as Save, so the screen closes only after
                // Save completes without throwing. Android asks the root tabs to close through the
                // messenger; other platforms close this view model directly.
                if (Xamarin.Essentials.DeviceInfo.Platform.Equals(DevicePlatform.Android))
                {
                    _messenger.Publish(new RootTabMessage(this, MessageType.Close));
                }
                else
                {
                    await _navigationService.Close(this);
                }
    
                return true;
            }, true);
        });

        /// <summary>
        /// Offers authorize and not-authorize for the loaded request, titled with its number; each
        /// choice sends the matching flag for the request's Id and then closes the screen the same
        /// way SaveCommand does.
        /// </summary>
        public IMvxCommand Authorize => new MvxCommand(() =>
        {
            var actionSheetConfig = new ActionSheetConfig
            {
                Title = $"{AppResources.AuthorizeRequest} {AppResources.Num} {_workRequest.Number}",
                Cancel = new ActionSheetOption(AppResources.Cancel)
            };

            actionSheetConfig.Add(AppResources.Authorize, async () =>
            {
                await ResponseBuilder.ExecuteAsync<bool>(async () =>
                {
                    await _workRequestService.SetAutorization(_workRequest.Id, true);
                    return true;
                },true);
                        
                if (Xamarin.Essentials.DeviceInfo.Platform.Equals(DevicePlatform.Android))
                {
                    _messenger.Publish(new RootTabMessage(this, MessageType.Close));
                }
                else
                {
                    await _navigationService.Close(this);
                }
            });

            actionSheetConfig.Add(AppResources.NotAuthorize, async () =>
            {
                await ResponseBuilder.ExecuteAsync<bool>(async () =>
                {
                    await _workRequestService.SetAutorization(_workRequest.Id, false);
                    return true;
                },true);
                        
                if (Xamarin.Essentials.DeviceInfo.Platform.Equals(DevicePlatform.Android))
                {
                    _messenger.Publish(new RootTabMessage(this, MessageType.Close));
                }
                else
                {
                    await _navigationService.Close(this);
                }
            });

            UserDialogs.Instance.ActionSheet(actionSheetConfig);
        });
    }
}
