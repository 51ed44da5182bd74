/*
 * Drives a screen for recording feedback on one checklist task. Prepare stores the incoming entry,
 * builds the two state options and picks the starting state. Initialize then loads the current
 * user and answer availability to decide which sections show. The commands open an answer finder
 * and a supply editor through navigation and write the results back into the stored entry;
 * SaveCommand copies the edited values onto that same entry before closing. Prepare must run
 * before Initialize and before any State assignment, because both read the entry it stores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.Checklist;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels
{
    public class ChecklistFeedbackViewModel : BaseViewModel<ChecklistDetailDto, ChecklistDetailDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IAnswerByTaskService _answerByTaskService;
        private readonly IUserService _userService;
        /// <summary>
        /// The entry received in Prepare; the commands mutate this object in place, and SaveCommand
        /// hands it back as the navigation result.
        /// </summary>
        private ChecklistDetailDto _checklistDetail { get; set; }
        public string TaskDescription { get; set; }
        public double? MeasurementValue { get; set; }
        public string MeasurementUnit { get; set; }
        public string Details { get; set; }

        public string TaskDetails { get; set; }
        public IList<EntityDto> SelectedAnswers { get; set; }
        public ObservableCollection<ChecklistSupplyDto> Supplies { get; set; }
        public bool ShowSupplies { get; set; }
        public bool ShowMeasurementValue { get; set; }
        public bool ShowAnswers { get; set; }
        public bool ShowFeedback { get; set; }
        public bool ShowTaskDetails { get; set; }
        public bool Enabled { get; set; }
        public bool ShowRealizationState { get; set; }
        public bool Initialized { get; set; }

        private RadioButtonItem _state;
        private UserDto _user;

        public RadioButtonItem State
        {
            get => _state;
            set
            {
                _state = value;
                // Recomputed on every state change: true only for REALIZED with no work order, a
                // task that admits supplies and at least one supply; a null Supplies makes the
                // comparison false.
                ShowSupplies = value.Value == "REALIZED" && _checklistDetail.WorkOrder == null &&
                               _checklistDetail.Task.AdmitsSupplies && _checklistDetail.Supplies?.Count() > 0;
                RaisePropertyChanged(() => State);
                RaisePropertyChanged(() => ShowSupplies);
            }
        }

        public List<RadioButtonItem> States { get; set; } = new List<RadioButtonItem>();

        public ChecklistFeedbackViewModel(IMvxNavigationService navigationService,
            IAnswerByTaskService answerByTaskService, IUserService userService)
        {
            _navigationService = navigationService;
            _answerByTaskService = answerByTaskService;
            _userService = userService;
        }

        public override void Prepare(ChecklistDetailDto parameter)
        {
            _checklistDetail = parameter;

            States.Add(new RadioButtonItem
            {
                Caption = AppResources.Realized,
                Value = "REALIZED"
            });
            States.Add(new RadioButtonItem
            {
                Caption = AppResources.Canceled,
                Value = "CANCELED"
            });

            // A null or true Realized selects REALIZED (index 0) and false selects CANCELED (index
            // 1); assigning through the property also computes ShowSupplies.
            State = !_checklistDetail.Realized.HasValue
                ? States[0]
                : _checklistDetail.Realized.Value
                    ? States[0]
                    : States[1];
            Enabled = _checklistDetail.WorkOrder == null;
            // Each option copies the view model's Enabled flag, so the state choice is locked once
            // the entry has a work order.
            States.ForEach(state => { state.Enabled = Enabled; });
            Supplies = new ObservableCollection<ChecklistSupplyDto>(_checklistDetail.Supplies);
            TaskDescription = parameter.Task.Description;

            RaisePropertyChanged(() => States);
            RaisePropertyChanged(() => Enabled);
            RaisePropertyChanged(() => Supplies);
            RaisePropertyChanged(() => TaskDescription);
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            _user = await _userService.Get().ConfigureAwait(false);
            // The realization state is hidden only when the user's enterprise equals this fixed
            // name, compared ignoring case.
            ShowRealizationState = string.Compare(_user.Enterprise, "VelnoRix", true) !=
                                   0;

            // Each answer is cast with "as", so an element that is not an EntityDto becomes null
            // in the list.
            SelectedAnswers = _checklistDetail.Answers.Select(a => a as EntityDto).ToList();
            MeasurementValue = _checklistDetail.MeasurementValue;
            Details = _checklistDetail.Details;
            TaskDetails = _checklistDetail.Task.Details;

            var hasAnswers = await _answerByTaskService.HasAnswers(_checklistDetail.Task.Id);
            // The answers section also shows when the entry already carries selected answers, even
            // if the service reports none for the task.
            ShowAnswers = hasAnswers || SelectedAnswers.Count > 0;
            ShowMeasurementValue = _checklistDetail.Task.MeasurementUnit != null;
            ShowFeedback = ShowAnswers || ShowMeasurementValue;
            ShowTaskDetails = !string.IsNullOrEmpty(_checklistDetail.Task.Details);

            // The unit label appends the three bounds; a description "kg" with bounds 1, 5 and 10
            // yields "kg (1/5/10)".
            if (ShowMeasurementValue)
                MeasurementUnit =
                    $"{_checklistDetail.Task.MeasurementUnit.Description} ({_checklistDetail.Task.LowerBound}/{_checklistDetail.Task.MediumBound}/{_checklistDetail.Task.UpperBound})";

            // Set only after every flag and value above is computed, and followed by one refresh
            // of all bindings.
            Initialized = true;
            await RaiseAllPropertiesChanged();
        }

        public int StateChanged
        {
            // Maps the state to its position in States: REALIZED gives 0 and anything else 1. The
            // setter indexes States directly, so only 0 and 1 are valid.
            get => State.Value == "REALIZED" ? 0 : 1;
            set
            {
                State = States[value];
                RaisePropertyChanged(() => StateChanged);
            }
        }

        /// <summary>
        /// The getter builds a new command instance on each access.
        /// </summary>
        public IMvxAsyncCommand<ChecklistDetailDto> FindAnswersCommand =>
            new MvxAsyncCommand<ChecklistDetailDto>(async item =>
            {
                if (ShowAnswers && Enabled)
                {
                    var availableAnswers = (await _answerByTaskService.GetByTaskId(_checklistDetail.Task.Id)).Select(a => a as EntityDto).ToList();
                    // Single-answer tasks open the finder with an empty preselection and false as
                    // the third argument; other tasks preselect the current answers and pass true.
                    // A null result leaves the selection unchanged.
                    var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                        new EntityFinderOptions(availableAnswers, _checklistDetail.Task.AllowSingleAnswer ? new List<EntityDto>() : SelectedAnswers,
                            !_checklistDetail.Task.AllowSingleAnswer));

                    if (result != null)
                    {
                        SelectedAnswers = result;
                        await RaisePropertyChanged(() => SelectedAnswers);
                    }
                }
            });

        public IMvxAsyncCommand<ChecklistSupplyDto> ItemSelectedCommand =>
            new MvxAsyncCommand<ChecklistSupplyDto>(async item =>
            {
                var result =
                    await _navigationService
                        .Navigate<ChecklistSupplyViewModel, ChecklistSupplyDto, ChecklistSupplyDto>(item);

                if (result != null)
                {
                    // The edited supply is removed and reinserted at the index it had. A fresh
                    // collection is then built so bindings get a new reference, and its contents
                    // are copied into the entry so the edit is saved with it.
                    var i = Supplies.IndexOf(result);
                    Supplies.Remove(result);
                    Supplies.Insert(i, result);
                    Supplies = new ObservableCollection<ChecklistSupplyDto>(Supplies);
                    _checklistDetail.Supplies = Supplies.ToList();
                    await RaisePropertyChanged(() => Supplies);
                }
            });

        public IMvxAsyncCommand SaveCommand =>
            new MvxAsyncCommand(async () =>
            {
                // Realized becomes true only for the REALIZED option; the answers are cast back to
                // ParameterDto, and the entry is marked Updated for synchronization.
                _checklistDetail.Realized = State.Value == "REALIZED";
                _checklistDetail.MeasurementValue = MeasurementValue;
                _checklistDetail.Answers = SelectedAnswers.Select(a => a as ParameterDto);
                _checklistDetail.Details = Details;
                _checklistDetail.SynchronizationState = SynchronizationState.Updated;

                // When the entry has a work order, the screen closes with a null result instead of
                // the edited entry.
                await _navigationService.Close(this, Enabled ? _checklistDetail : null);
            });

        /// <summary>
        /// Closes without returning a result, leaving the stored entry as the commands left it.
        /// </summary>
        public IMvxAsyncCommand Close =>
            new MvxAsyncCommand(async () => { await _navigationService.Close(this); });
    }
}
