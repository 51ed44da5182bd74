/*
 * Shows one checklist's detail rows for a single day and an optional asset, and lets the user mark
 * rows as done or open a feedback screen for them. Prepare takes the checklist, its assets and a
 * prefilter from navigation. Each time the view appears, LoadDetails fetches that day's rows from
 * the checklist service and lays over them the rows the user already changed, which are kept in
 * _feededItems. The date commands and the asset finder change SelectedDate or SelectedAsset and
 * then reload, while Feedback records each changed row in _feededItems so that SaveCommand can
 * send only those rows. SelectedDate is a "dd/MM/yyyy" invariant-culture string that is parsed on
 * each use, so every writer must keep that format.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.Checklist;
using SyleBex.Support;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Syletix.Mobile.Core.ViewModels
{
    public class ChecklistDetailsViewModel : MvvmCross.ViewModels.MvxViewModel<ChecklistModelDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IChecklistService _checklistService;
        private readonly IAnswerByTaskService _answerByTaskService;
        private readonly IUserService _userService;
        private UserDto _user;
        /// <summary>
        /// Static, so every instance of this view model shares the same labels object.
        /// </summary>
        public static LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();
        public EntityDto SelectedAsset { get; set; }
        /// <summary>
        /// Asset list from the navigation parameter; FindAssetCommand hands it to the asset finder
        /// screen.
        /// </summary>
        private IList<EntityDto> _assets { get; set; }

        private ChecklistDto _checklist { get; set; }
        /// <summary>
        /// Rows for the current day and asset. LoadDetails replaces the whole list, and Feedback
        /// swaps single entries in place by index.
        /// </summary>
        private IList<ChecklistDetailDto> _allItems { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Prepare overwrites this default from the checklist's year and month and the prefilter
        /// day.
        /// </summary>
        public string SelectedDate { get; set; } = DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        /// <summary>
        /// Rows the user changed, stored as clones with at most one per Id. The list survives
        /// reloads, so those changes are laid over each day or asset the user visits, and
        /// SaveCommand sends exactly this list.
        /// </summary>
        private IList<ChecklistDetailDto> _feededItems { get; set; } = new List<ChecklistDetailDto>();

        /// <summary>
        /// LoadDetails builds a new collection each time instead of editing this one, so it raises
        /// a change on Items for the view to rebind.
        /// </summary>
        public ObservableCollection<ChecklistDetailDto> Items { get; set; } = new ObservableCollection<ChecklistDetailDto>();
        public bool ShowNextButton { get; set; } = true;
        public bool ShowPreviousButton { get; set; } = true;

        public ChecklistDetailsViewModel(IMvxNavigationService navigationService,
            IChecklistService chceklistService,
            IAnswerByTaskService answerByTaskService,
            IUserService userService)
        {
            _navigationService = navigationService;
            _checklistService = chceklistService;
            _answerByTaskService = answerByTaskService;
            _userService = userService;

        }

        /// <summary>
        /// Runs before Initialize. The title and date come only from the parameter; the rows shown
        /// are fetched later by LoadDetails.
        /// </summary>
        public override void Prepare(ChecklistModelDto parameter)
        {
            _checklist = parameter.Checklist;
            Title = $"{_checklist.Description} #{_checklist.Number}";
            _allItems = _checklist.Details ?? new List<ChecklistDetailDto>();

            _assets = parameter.Assets;
            SelectedAsset = parameter.PreFilter.Asset;
            // The DateTime constructor throws if the prefilter day does not exist in the checklist
            // month, for example day 31 in a 30-day month.
            SelectedDate = new DateTime(_checklist.Year, _checklist.Month, parameter.PreFilter.Day).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            RaisePropertyChanged(() => SelectedAsset);
            RaisePropertyChanged(() => SelectedDate);
            RaisePropertyChanged(() => Title);
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // ConfigureAwait(false) lets the rest of the method run off the calling thread.
            // Feedback reads _user.Enterprise to decide how Realized is computed.
            _user = await _userService.Get().ConfigureAwait(false);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Reloading on each appearance shows fresh rows after the user comes back from the
            // feedback or observations screens.
            LoadDetails.Execute();
        }

        /// <summary>
        /// The property body runs on every access, so each use builds a new command instance.
        /// </summary>
        public IMvxAsyncCommand LoadDetails =>
            new MvxAsyncCommand(async () =>
            {
                // This is set before the try block so the catch can log it even when parsing
                // fails.
                var selectedDate = DateTime.MinValue;
                try
                {
                    selectedDate = DateTime.ParseExact(SelectedDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                    // A null asset Id asks for the rows of every asset on that day.
                    var items = await _checklistService.GetDetails(_checklist.Id, SelectedAsset?.Id, selectedDate.Day);

                    _allItems = items;

                    // Each changed row whose Id appears in the fresh list replaces the fetched row
                    // at the same index, which keeps the server order. Changed rows from other
                    // days or assets are not in this list and are skipped.
                    foreach (var feededItem in _feededItems)
                    {
                        if (_allItems.Any(f => f.Id == feededItem.Id))
                        {
                            var detailToReplace = _allItems.First(d => d.Id == feededItem.Id);
                            var index = _allItems.IndexOf(detailToReplace);
                            _allItems.Remove(detailToReplace);
                            _allItems.Insert(index, (ChecklistDetailDto)feededItem.Clone());
                        }
                    }

                    foreach (var item in _allItems)
                    {
                        // Rows show their own asset only when no asset filter is set.
                        item.ShowAsset = SelectedAsset == null;
                    }

                    // Days after today are read-only. Setting CanBeFeeded to false makes
                    // ItemSelectedCommand and LongClickItemCommand return at once.
                    if (selectedDate > DateTime.Today)
                        foreach (var details in _allItems)
                            details.CanBeFeeded = false;


                    Items = new ObservableCollection<ChecklistDetailDto>(_allItems);
                    // The buttons hide at the month edges. In a 30-day month, day 1 hides Previous
                    // and day 30 hides Next.
                    ShowPreviousButton = selectedDate.Day != 1;
                    ShowNextButton = selectedDate.Day != DateTime.DaysInMonth(_checklist.Year, _checklist.Month);

                    await RaisePropertyChanged(() => ShowPreviousButton);
                    await RaisePropertyChanged(() => ShowNextButton);
                    await RaisePropertyChanged(() => Items);

                }
                catch (Exception e)
                {
                    // The error is logged and swallowed, so Items and the buttons keep their last
                    // values.
                    Logger.Instance.LogError(e, "Error in ChecklistViewModel. List Count: "
                        + (_allItems != null ? _allItems.Count.ToString() : "null")
                        + ", SelectedAsset: " + SelectedAsset?.Description
                        + ", SelectedDate: " + selectedDate);
                }
            });

        public ICommand FindAssetCommand =>
            new MvxAsyncCommand(async () =>
            {
                // The finder returns a list, and only its first entry is used. A null or empty
                // result clears SelectedAsset, and the reload then shows every asset.
                var result = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(_assets));
                SelectedAsset = result?.FirstOrDefault();
                if (SelectedAsset != null)
                {
                    // With an asset chosen, the date jumps to the day GetFilter returns within the
                    // checklist month. Day and month are zero-padded so the "dd/MM" parse still
                    // works: day 5, month 3 gives "05/03/".
                    var firstFeedDetail = await _checklistService.GetFilter(_checklist.Id, SelectedAsset.Id, _checklist.Year, _checklist.Month);
                    SelectedDate = $"{firstFeedDetail.Day:00}/{_checklist.Month:00}/{_checklist.Year}";
                    await RaisePropertyChanged(() => SelectedDate);
                }
                await RaisePropertyChanged(() => SelectedAsset);

                await LoadDetails.ExecuteAsync();
            });


        public ICommand OnDatePickerCommand =>
            new MvxCommand(
                () =>
                {
                    // The picker is limited to the checklist month, so the date stays inside the
                    // range that the Next and Previous bounds assume.
                    UserDialogs.Instance.DatePrompt(new DatePromptConfig
                    {
                        SelectedDate = DateTime.ParseExact(SelectedDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                        MinimumDate = new DateTime(_checklist.Year, _checklist.Month, 1),
                        MaximumDate = new DateTime(_checklist.Year, _checklist.Month, DateTime.DaysInMonth(_checklist.Year, _checklist.Month)),
                        CancelText = AppResources.Cancel,
                        OnAction = result =>
                        {
                            if (result.Ok)
                            {
                                SelectedDate = result.SelectedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                                RaisePropertyChanged(() => SelectedDate);
                                LoadDetails.ExecuteAsync();
                            }
                        },
                        IsCancellable = true
                    });
                });

        /// <summary>
        /// Steps one day forward every 100 ms until the token is cancelled. The loop runs at least
        /// once. Cancellation during the delay throws a TaskCanceledException to the caller. On the
        /// last day NextDayCommand changes nothing, so the loop idles until cancelled.
        /// </summary>
        public async Task NextDay(CancellationToken cancellationToken)
        {
            do
            {
                await NextDayCommand.ExecuteAsync();
                await Task.Delay(100, cancellationToken);
            } while (!cancellationToken.IsCancellationRequested);
        }

        public async Task PreviousDay(CancellationToken cancellationToken)
        {
            do
            {
                await PreviousDayCommand.ExecuteAsync();
                await Task.Delay(100, cancellationToken);
            } while (!cancellationToken.IsCancellationRequested);
        }

        public IMvxAsyncCommand NextDayCommand =>
            new MvxAsyncCommand(async () =>
            {
                var date = DateTime.ParseExact(SelectedDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                var newDate = date.AddDays(1);
                var lastDay = DateTime.DaysInMonth(_checklist.Year, _checklist.Month);

                // The check uses the current day, not newDate. At the month end AddDays would move
                // into the next month, so the command only hides Next and returns.
                if (date.Day == lastDay)
                {
                    ShowNextButton = false;
                    await RaisePropertyChanged(() => ShowNextButton);
                    return;
                }

                SelectedDate = newDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                await RaisePropertyChanged(() => SelectedDate);
                await LoadDetails.ExecuteAsync();
            });

        public IMvxAsyncCommand PreviousDayCommand =>
            new MvxAsyncCommand(async () =>
            {
                var date = DateTime.ParseExact(SelectedDate, "dd/MM/yyyy", CultureInfo.InvariantCulture);
                // At day 1 the command hides Previous and returns, so the date never moves into
                // the prior month.
                if (date.Day == 1)
                {
                    ShowPreviousButton = false;
                    await RaisePropertyChanged(() => ShowPreviousButton);
                    return;
                }

                SelectedDate = date.AddDays(-1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                await RaisePropertyChanged(() => SelectedDate);
                await LoadDetails.ExecuteAsync();
            });

        /// <summary>
        /// Rows with task answers, a measurement unit or a work order open the feedback screen.
        /// Other rows toggle in place: an Updated row is reset to Synchronized with its values
        /// cleared, and any other row is marked realized and Updated.
        /// </summary>
        public IMvxAsyncCommand<ChecklistDetailDto> ItemSelectedCommand =>
        new MvxAsyncCommand<ChecklistDetailDto>(async item =>
        {
            if (!item.CanBeFeeded) return;

            ChecklistDetailDto detail = null;

            // HasAnswers is awaited first; the other two checks run only when it returns false.
            if (await _answerByTaskService.HasAnswers(item.Task.Id) ||
                    item.Task.MeasurementUnit != null || item.WorkOrder != null)
            {
                // Cancelling the feedback screen is expected to give null, and then Feedback does
                // nothing.
                detail = await _navigationService.Navigate<ChecklistFeedbackViewModel, ChecklistDetailDto, ChecklistDetailDto>(item);
            }
            else if (item.WorkOrder == null)
            {
                detail = item;
                if (item.SynchronizationState == SynchronizationState.Updated)
                {
                    item.SynchronizationState = SynchronizationState.Synchronized;
                    item.Realized = null;
                    item.MeasurementValue = null;
                    item.Answers = Enumerable.Empty<ParameterDto>();
                    item.Details = null;
                }
                else
                {
                    item.Realized = true;
                    item.SynchronizationState = SynchronizationState.Updated;
                }
            }

            await Feedback(detail);

        });

        /// <summary>
        /// Unlike a tap, a long press always opens the feedback screen, whatever the row holds.
        /// </summary>
        public IMvxAsyncCommand<ChecklistDetailDto> LongClickItemCommand =>
            new MvxAsyncCommand<ChecklistDetailDto>(async item =>
            {
                if (!item.CanBeFeeded) return;

                var detail = await _navigationService.Navigate<ChecklistFeedbackViewModel, ChecklistDetailDto, ChecklistDetailDto>(item);
                await Feedback(detail);
            });

        public List<IUICommand> FeedbackTaskCommand =>
            new List<IUICommand> {
                    new MvxUICommand<int>(async index => {
                        // The int is a position in Items, so it must match the row order the view
                        // shows.
                        await LongClickItemCommand.ExecuteAsync(Items[index]);
                    }, null, AppResources.Feedback)
            };

        /// <summary>
        /// Works out Realized for the returned row. For one enterprise, whose name is compared
        /// without case, an Updated row is realized when it has no answers or when no answer's
        /// Parameter3 equals a fixed marker. For example, answers whose Parameter3 values are "x"
        /// and the marker give false, and a row that is not Updated gets null. For every other
        /// enterprise the row's own Realized value is kept.
        /// </summary>
        private async Task Feedback(ChecklistDetailDto detail)
        {
            if (detail != null)
            {
                // The index is taken before any list changes, so the clone later goes back into
                // the same position.
                var index = _allItems.IndexOf(detail);

                var isVelnorixEnterprise = string.Compare(_user.Enterprise, "VelnoRix", true) == 0;

                bool? realized = null;
                if (isVelnorixEnterprise)
                {
                    if (detail.SynchronizationState == SynchronizationState.Updated)
                        realized = detail.Answers == null || (detail.Answers != null && detail.Answers.All(a => string.Compare(a.Parameter3, "NA", true) != 0));
                }
                else
                {
                    realized = detail.Realized;
                }

                detail.Realized = realized;

                // A row marked not realized zeroes the consumption of its supplies and marks each
                // child task not realized. Children are the rows in Items whose MotherTask Id
                // equals this row's task Id. Each child's entry in _feededItems is replaced, so it
                // is saved along with its parent.
                if (detail.Realized.HasValue && !detail.Realized.Value)
                {
                    foreach (var supply in detail.Supplies)
                    {
                        supply.Consumed = 0;
                    }
                    foreach (var child in Items.Where(c => c.Task.MotherTask != null && c.Task.MotherTask.Id == detail.Task.Id).ToList())
                    {
                        child.Realized = false;
                        child.SynchronizationState = SynchronizationState.Updated;
                        var childIndex = _allItems.IndexOf(child);
                        _allItems.Remove(child);
                        _allItems.Insert(childIndex, (ChecklistDetailDto)child.Clone());

                        if (!_feededItems.Any(f => f.Id == child.Id))
                        {
                            _feededItems.Add((ChecklistDetailDto)child.Clone());
                        }
                        else
                        {
                            _feededItems.Remove(_feededItems.First(f => f.Id == child.Id));
                            _feededItems.Add((ChecklistDetailDto)child.Clone());
                        }
                    }

                }

                // The row in _allItems is replaced by its Clone result at the index found earlier.
                _allItems.Remove(detail);
                _allItems.Insert(index, (ChecklistDetailDto)detail.Clone());

                // Whether or not an entry existed, these steps end with one entry for this Id: a
                // fresh clone at the end of the list.
                if (!_feededItems.Any(f => f.Id == detail.Id))
                {
                    _feededItems.Add((ChecklistDetailDto)detail.Clone());
                }

                _feededItems.Remove(_feededItems.First(f => f.Id == detail.Id));
                _feededItems.Add((ChecklistDetailDto)detail.Clone());

                // The reload lays the updated _feededItems over freshly fetched rows and refreshes
                // Items.
                await LoadDetails.ExecuteAsync();
            }
        }

        public IMvxAsyncCommand SaveCommand =>
            new MvxAsyncCommand(async () =>
            {
                await ResponseBuilder.ExecuteAsync(async () =>
                {
                    // Only the changed rows are sent; the checklist's Details now points to the
                    // _feededItems list itself. After the save, the app navigates to the checklist
                    // list.
                    _checklist.Details = _feededItems;

                    await _checklistService.Save(_checklist);

                    await _navigationService.Navigate<ChecklistListViewModel>();

                    return true;
                });
            });

        public IMvxAsyncCommand ShowObservationsCommand =>
        new MvxAsyncCommand(async () =>
        {
            // The current checklist is passed to the observations screen.
            await _navigationService.Navigate<ChecklistObservationsViewModel, ChecklistDto>(_checklist);
        });
    }
}
