/*
 * Lists calendar reminders from ICalendarService and filters them by a search term matched against
 * each item's Task, Part and Asset text. Initialize loads the label configuration and builds Title
 * from it, and every appearance of the view reloads the reminders. The full result is kept in
 * _allItems, and Items is rebuilt from it whenever SearchTerm is set. For that reason, each load
 * ends by resetting the term to empty.
 */
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Calendar;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels
{
    public class TaskRemindersListViewModel : MvxViewModel, ISynchronizableViewModel
    {
        #region Fields

        private readonly ICalendarService _calendarService;
        private readonly ILabelService _labelService;
        private string _searchTerm;

        #endregion

        #region Properties

        /// <summary>
        /// Unfiltered source for Items; each load replaces it, and searching never changes it.
        /// </summary>
        private IList<CalendarListItem> _allItems { get; set; } = new List<CalendarListItem>();

        public string Title { get; private set; }

        public ObservableCollection<CalendarListItem> Items { get; set; }

        public string SearchTerm { get { return _searchTerm; } set { _searchTerm = value; SearchTermChanged(); } }

        /// <summary>
        /// Set to true only at the end of Initialize, after Labels and Title are ready.
        /// </summary>
        public bool Initialized { get; set; }

        public LabelConfigurationDto Labels { get; set; }

        #endregion

        #region Constructor

        public TaskRemindersListViewModel(ICalendarService calendarService, ILabelService labelService)
        {
            _calendarService = calendarService;
            _labelService = labelService;
        }

        #endregion

        #region Methods
        public override async Task Initialize()
        {
            await base.Initialize();

            Labels = await _labelService.Get();
            // Labels.Tasks is inserted into the localized TaskReminders format, so Title follows
            // the configured label for tasks.
            Title = string.Format(AppResources.TaskReminders, Labels.Tasks);
            Initialized = true;
            // Announces Title, Labels and Initialized together once setup is done.
            await this.RaiseAllPropertiesChanged();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            LoadTaskReminders.Execute();
        }

        private void SearchTermChanged()
        {
            if (string.IsNullOrEmpty(_searchTerm))
            {
                // Called through SearchTerm before any load, _allItems is still the empty list;
                // LoadTaskReminders sets _allItems before touching SearchTerm.
                Items = new ObservableCollection<CalendarListItem>(_allItems);
            }
            else
            {
                // Matching is case-insensitive because ToLower is applied on both sides: the term
                // "pump" keeps an item whose Asset is "Pump A".
                Items = new ObservableCollection<CalendarListItem>(_allItems
                .Where(g => g.Task.ToLower().Contains(_searchTerm.ToLower()) || g.Part.ToLower().Contains(_searchTerm.ToLower()) || g.Asset.ToLower().Contains(_searchTerm.ToLower())));
            }
            RaisePropertyChanged(() => SearchTerm);
            RaisePropertyChanged(() => Items);
        }
        #endregion

        #region Commands

        public IMvxAsyncCommand LoadTaskReminders
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var data = await ResponseBuilder.ExecuteAsync(() => _calendarService.GetReminders(), false);
                    _allItems = data ?? new List<CalendarListItem>();
                    // Setting the term to empty runs SearchTermChanged, which copies the whole new
                    // list into Items and clears any search the user had typed.
                    SearchTerm = "";
                    await RaisePropertyChanged(() => Items);
                });
            }
        }

        public bool IsBusy { get; set; }

        public IMvxAsyncCommand ForceSynchronizationCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    IsBusy = true;
                    // Reminders are reloaded after the forced sync so that Items shows its result.
                    // IsBusy is announced only once it is false again.
                    await ResponseBuilder.ExecuteAsync(() => _calendarService.Synchronize(true), false);
                    await LoadTaskReminders.ExecuteAsync();
                    IsBusy = false;
                    await RaisePropertyChanged(() => IsBusy);
                });
            }
        }


        #endregion
    }
}
