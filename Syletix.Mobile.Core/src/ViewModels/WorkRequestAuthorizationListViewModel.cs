/*
 * Lists work requests awaiting authorization, filters them by search text, and lets the user open,
 * remove, undo or delete entries. Initialization loads the current user and caches whether they
 * may delete work requests, and each time the view appears the list is reloaded from the work
 * request service. The full list lives in _allItems, and the bound Items collection is rebuilt
 * from it only by the SearchTerm setter, which every loading or changing path reassigns to refresh
 * what is shown. RemoveItemCommand moves an entry into _deletedItems locally, UndoCommand puts it
 * back, and Delete calls the service.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels
{
    public class WorkRequestAuthorizationListViewModel : MvxViewModel, Syletix.Mobile.Core.SyleBex.ViewModel.ISynchronizableViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IWorkRequestService _workRequestService;
        private UserDto _user;
        /// <summary>
        /// Holds locally removed items so UndoCommand can restore them; it is created on the first
        /// permitted removal and stays null until then.
        /// </summary>
        private IList<WorkRequestListItem> _deletedItems { get; set; }
        /// <summary>
        /// Unfiltered source list from which Items is rebuilt.
        /// </summary>
        private IList<WorkRequestListItem> _allItems { get; set; } = new List<WorkRequestListItem>();

        public ObservableCollection<WorkRequestListItem> Items { get; set; }
        private bool _canDelete;
        private string _searchTerm;

        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                _searchTerm = value;

                // A null or empty term shows a copy of the whole list.
                if (string.IsNullOrEmpty(_searchTerm))
                {
                    Items = new ObservableCollection<WorkRequestListItem>(_allItems);
                }
                else
                {
                    // Matches when Requester or Asset contains the term, ignoring case; for
                    // example, the term "PUMP" matches an Asset of "Pump 3".
                    Items = new ObservableCollection<WorkRequestListItem>(_allItems.Where(g => g.Requester.ToLower().Contains(_searchTerm.ToLower()) ||
                                   g.Asset.ToLower().Contains(_searchTerm.ToLower()) 
                                   ));
                }

                RaisePropertyChanged(() => SearchTerm);
                // Items is replaced rather than changed in place, so the binding must be told to
                // read the property again.
                RaisePropertyChanged(() => Items);
            }

        }

        public WorkRequestAuthorizationListViewModel(IMvxNavigationService navigationService, IUserService userService, IWorkRequestService workRequestService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _workRequestService = workRequestService;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            _user = await _userService.Get();
            // The permission is read once here and reused by every later removal and delete.
            _canDelete = _user.CanDelete(OptionMenu.WorkRequest);
        }

        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            // Reloading on each appearance shows current data after returning from a detail view.
            await LoadWorkRequests.ExecuteAsync();
        }

     
        public IMvxAsyncCommand LoadWorkRequests
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var items = await global::SyleBex.ViewModel.ResponseBuilder.ExecuteAsync(() => _workRequestService.GetAuthorizationList());
                    // A null result becomes an empty list so the search filter never runs on null.
                    _allItems = items ?? new List<WorkRequestListItem>();

                    // Clears any filter and rebuilds Items from the newly loaded data.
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
                    // While this is true, ItemSelectedCommand ignores taps; only the reset to
                    // false is announced to the view.
                    IsBusy = true;

                    await global::SyleBex.ViewModel.ResponseBuilder.ExecuteAsync(() => _workRequestService.Synchronize(true));

                    await LoadWorkRequests.ExecuteAsync();

                    IsBusy = false;

                    await RaisePropertyChanged(() => IsBusy);
                });
            }
        }

        public IMvxAsyncCommand<WorkRequestListItem> ItemSelectedCommand
        {
            get
            {
                return new MvxAsyncCommand<WorkRequestListItem>(async (WorkRequestListItem item) =>
                {
                    if (IsBusy)
                    {
                        return;
                    }

                    // Fetches the full record, and the flag tells the detail view it was opened
                    // from the authorization list.
                    var workRequestDto = await global::SyleBex.ViewModel.ResponseBuilder.ExecuteAsync(() => _workRequestService.GetById(item.Id));
                    workRequestDto.FromAuthorizationList = true;

                    // Android navigates to WorkRequestRootViewModel, and all other platforms go
                    // straight to WorkRequestViewModel.
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        await _navigationService.Navigate<WorkRequestRootViewModel, WorkRequestDto>(workRequestDto);
                    }
                    else
                    {
                        await _navigationService.Navigate<WorkRequestViewModel, WorkRequestDto>(workRequestDto);
                    }
                });
            }
        }

        public IMvxAsyncCommand<int> DeleteRowCommand
        {
            get
            {
                return new MvxAsyncCommand<int>(async (int index) =>
                {
                    // The index refers to the filtered Items, not to _allItems.
                    await Delete(Items[index].Id);
                });
            }
        }


        /// <summary>
        /// Removes the entry locally only when the user may delete, and returns that permission so
        /// the caller can keep or cancel the removal; otherwise a toast is shown.
        /// </summary>
        public bool RemoveItemCommand(WorkRequestListItem request)
        {
            if (_canDelete)
            {
                if (_deletedItems == null)
                {
                    _deletedItems = new List<WorkRequestListItem>();
                }

                _deletedItems.Add(request);

                _allItems.Remove(request);

            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NotHavePermission).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
            }

            // Reassigning the current term applies the filter again to the changed list.
            SearchTerm = _searchTerm;

            return _canDelete;
        }

        public IMvxCommand<int> UndoCommand
        {
            get
            {
                return new MvxCommand<int>((int id) =>
                {
                    // Expects the id of an item removed earlier through RemoveItemCommand; First
                    // throws when none matches.
                    var workRequest = _deletedItems.First(x => x.Id == id);
                    _deletedItems.Remove(workRequest);

                    _allItems.Add(workRequest);

                    // Sorting newest first puts the restored item back at its place by date.
                    _allItems = _allItems.OrderByDescending(o => o.CreatedDate).ToList();

                    SearchTerm = _searchTerm;
                });
            }
        }


        public IMvxAsyncCommand<WorkRequestListItem> DeleteSwipedItemCommand
        {
            get
            {
                return new MvxAsyncCommand<WorkRequestListItem>(async (WorkRequestListItem request) =>
                {
                    await Delete(request.Id);
                });
            }
        }

        private async Task Delete(int id)
        {
            if (_canDelete)
            {
                bool canExecute = true;

                // Only iOS asks for confirmation; other platforms delete at once.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    canExecute = await UserDialogs.Instance.ConfirmAsync(AppResources.DeleteMessage,
                        AppResources.DeleteTitle, AppResources.DeleteYes,
                        AppResources.DeleteNo);
                }

                if (canExecute)
                {
                    // The lambda returns true so the delete fits the result-returning form
                    // ExecuteAsync takes.
                    await global::SyleBex.ViewModel.ResponseBuilder.ExecuteAsync(async () =>
                    {
                        await _workRequestService.Delete(id);
                        return true;
                    }, true);
                }
            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NotHavePermission).SetDuration(3000).SetBackgroundColor(System.Drawing.Color.Orange));
            }

            // Rebuilds Items from _allItems with the current term; the deleted entry is not taken
            // out of _allItems here.
            SearchTerm = _searchTerm;
        }
    }
}
