/*
 * Runs a list screen of productivity-new items: it fetches them from the service each time the
 * view appears, filters them by number as the search term changes, and handles deletion, undo,
 * sync and opening the detail screen. A private master list holds the loaded items, and the
 * SearchTerm setter rebuilds Items from it. Each command that changes the master list reassigns
 * SearchTerm so that the shown list is refreshed. Swipe removal moves items into a side list that
 * Undo draws from, while the delete commands call the service.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.ViewModels
{
    public class ProductivityNewListViewModel : MvxViewModel, ISynchronizableViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IProductivityNewService _productivityNewService;

        #region Constructors
        public ProductivityNewListViewModel(
            IMvxNavigationService navigationService,
            IProductivityNewService productivityNewService
            )
        {
            _navigationService = navigationService;
            _productivityNewService = productivityNewService;
        }

        #endregion

        #region Lifecycle
        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // The list is fetched again every time the screen is shown, for example after
            // navigating back from the detail screen, not only once at initialization.
            LoadProductivityNews.Execute();
        }

        #endregion

        #region Observable Properties
        /// <summary>
        /// Unfiltered master list; Items is a filtered copy built from it.
        /// </summary>
        private IList<ProductivityNewListItem> _allItems { get; set; } = new List<ProductivityNewListItem>();
        public ObservableCollection<ProductivityNewListItem> Items { get; set; }
        /// <summary>
        /// Holds items taken out by RemoveItemCommand so UndoCommand can put them back; it is
        /// created on the first removal.
        /// </summary>
        private IList<ProductivityNewListItem> _deletedItems { get; set; }

        private string _searchTerm;

        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                _searchTerm = value;

                // A null or empty term shows every item, as after a reload sets the term to "".
                if (string.IsNullOrEmpty(_searchTerm))
                {
                    Items = new ObservableCollection<ProductivityNewListItem>(_allItems);

                }
                else
                {
                    // Matches the number's text as a case-insensitive substring, so the term "12"
                    // keeps 12, 112 and 1203 but not 21.
                    Items = new ObservableCollection<ProductivityNewListItem>(
                        _allItems
                    .Where(g => g.Number.ToString().ToLower().Contains(
                        _searchTerm.ToLower())));
                }
                // Items gets a new collection instead of being edited in place, so its change must
                // be raised for bindings to pick up the new instance.
                RaisePropertyChanged(() => SearchTerm);
                RaisePropertyChanged(() => Items);
            }
        }


        #endregion

        #region Commands
        public IMvxAsyncCommand LoadProductivityNews
            => new MvxAsyncCommand(async () =>
            {
                var response = await ResponseBuilder.ExecuteAsync(() => _productivityNewService.GetList());

                // A null response becomes an empty list, so the filter never enumerates null.
                _allItems = response ?? new List<ProductivityNewListItem>();
                // Clearing the term drops any active search and rebuilds Items from the fresh
                // data.
                SearchTerm = "";

                await RaisePropertyChanged(() => Items);

            });
        public bool IsBusy { get; set; }
        public IMvxAsyncCommand ForceSynchronizationCommand
            => new MvxAsyncCommand(async () =>
            {
                // While this flag is set, the navigation commands return without navigating.
                IsBusy = true;
                await ResponseBuilder.ExecuteAsync<bool>(() =>
                {
                    // Synchronize is called with true, and its result is not checked; the list
                    // reloads afterwards either way.
                    var synchronization = _productivityNewService.Synchronize(true);
                    return synchronization;
                });
                await LoadProductivityNews.ExecuteAsync();
                IsBusy = false;
                await RaisePropertyChanged(() => IsBusy);

            });

        public IMvxAsyncCommand<ProductivityNewListItem> DeleteSwipedItemCommand
            => new MvxAsyncCommand<ProductivityNewListItem>(async item =>
            {
                var result = await ResponseBuilder.ExecuteAsync<bool>(async () =>
                {
                    await _productivityNewService.Delete(item.Id);
                    return true;
                });
                // Fetching again from the service removes the deleted row without any local list
                // changes.
                await LoadProductivityNews.ExecuteAsync();
            });

        public IMvxCommand<int> UndoCommand
                => new MvxCommand<int>(id =>
                {
                    // The item is found by id among the parked items and returned to the master
                    // list.
                    var item = _deletedItems.First(x => x.Id == id);
                    _deletedItems.Remove(item);
                    _allItems.Add(item);


                    // Sorting by CreatedDate, newest first, puts the restored item back in order
                    // instead of at the end.
                    _allItems = _allItems
                                            .OrderByDescending(o => o.CreatedDate)
                                          .ToList();

                    // Assigning the current term again reruns the setter's filter over the changed
                    // list.
                    SearchTerm = _searchTerm;
                });
        public IMvxCommand<ProductivityNewListItem> RemoveItemCommand =>
            new MvxCommand<ProductivityNewListItem>(productivityNew =>
            {
                if (_deletedItems == null)
                    _deletedItems = new List<ProductivityNewListItem>();

                // This removal is local only: the item is kept for undo, and nothing is sent to
                // the service.
                _deletedItems.Add(productivityNew);
                _allItems.Remove(productivityNew);

                SearchTerm = _searchTerm;
            });

        public IMvxAsyncCommand<int> DeleteRowCommand =>
            new MvxAsyncCommand<int>(async (index) =>
            {
                // Deletion waits for the user to confirm, and declining leaves everything
                // unchanged.
                var result = await UserDialogs.Instance.ConfirmAsync(
                    AppResources.DeleteMessage,
                    AppResources.DeleteTitle,
                    AppResources.DeleteYes,
                    AppResources.DeleteNo);
                if (!result)
                    return;

                // The index refers to the filtered Items, so it points at the row the user sees
                // whether or not a search is active.
                var item = Items[index];
                // Unlike the swipe delete, this removes the item from the local list after the
                // service call instead of fetching the whole list again.
                await _productivityNewService.Delete(item.Id);
                _allItems.Remove(item);
                SearchTerm = _searchTerm;
            });
        public IMvxAsyncCommand NewWorkProductivityNewCommand
            => new MvxAsyncCommand(async () =>
            {
                if (IsBusy)
                    return;
                // No item is passed, whereas ItemSelectedCommand passes the chosen one.
                await _navigationService.Navigate<ProductivityNewViewModel, ProductivityNewListItem>(null);
            });

        public IMvxAsyncCommand<ProductivityNewListItem> ItemSelectedCommand
            => new MvxAsyncCommand<ProductivityNewListItem>(async (item) =>
            {
                if (IsBusy)
                    return;
                await _navigationService.Navigate<ProductivityNewViewModel, ProductivityNewListItem>(item);
            });


        #endregion
    }
}
