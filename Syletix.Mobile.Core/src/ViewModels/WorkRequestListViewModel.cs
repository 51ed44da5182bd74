/*
 * Backs a screen that lists work requests. It keeps an unfiltered master list loaded from the work
 * request service, and reassigning SearchTerm rebuilds the bound Items collection from that list.
 * Most changes to the data or to selection flags refresh the view through that same reassignment.
 * Prepare loads the current user once to set the permission flags, and the list reloads each time
 * the view appears. A multi-select mode gathers eligible requests into SelectedItems, which go to
 * a work order generation screen; deletion, local removal with undo, and authorization also work
 * from this list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using SyleBex.ViewModel;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using Xamarin.Essentials;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using Syletix.Mobile.Core.ViewModels.Common;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using System.Drawing;
using Syletix.Mobile.Core.Localization;

namespace Syletix.Mobile.Core.ViewModels
{
    public class WorkRequestListViewModel : MvxViewModel, ISynchronizableViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IWorkRequestService _workRequestService;
        private readonly ICategoryService _categoryService;

        private string _searchTerm;
        private bool _selecting;

        public UserDto User { get; set; }
        public bool CanCreate { get; set; }
        public bool CanDelete { get; set; }
        public bool OnlyAttendantCanGenerateWorkOrder { get; set; }

        #region Properties

        /// <summary>
        /// Master list that the screen filters. Items is always a rebuilt copy of it. It is
        /// replaced on each load and re-sorted on undo.
        /// </summary>
        private IList<WorkRequestListItem> _allItems { get; set; } = new List<WorkRequestListItem>();

        /// <summary>
        /// Stays null until the first permitted RemoveItemCommand. It holds locally removed items
        /// so UndoCommand can find them by Id.
        /// </summary>
        private IList<WorkRequestListItem> _deletedItems { get; set; }

        /// <summary>
        /// Filling replaces this collection with a new instance rather than mutating it. That is
        /// why the SearchTerm setter raises PropertyChanged for Items explicitly.
        /// </summary>
        public ObservableCollection<WorkRequestListItem> Items { get; set; }

        public string SearchTerm
        {
            get => _searchTerm;
            // A null or empty term shows the whole master list. Otherwise an item is kept when
            // Requester or Asset contains the term, ignoring case: for example, the term "pump"
            // keeps an item whose Asset is "Water PUMP 3". Reassigning the current value is used
            // across the class as a refresh after item flags or the master list change.
            set
            {
                _searchTerm = value;
                
                if (string.IsNullOrEmpty(_searchTerm))
                {
                    this.Items = new ObservableCollection<WorkRequestListItem>(_allItems);
                }
                else
                {
                    this.Items = new ObservableCollection<WorkRequestListItem>(_allItems.Where(g =>
                        g.Requester.ToLower().Contains(_searchTerm.ToLower()) ||
                        g.Asset.ToLower().Contains(_searchTerm.ToLower())
                        ));
                }

                RaisePropertyChanged(() => SearchTerm);
                RaisePropertyChanged(() => Items);
            }
        }

        public bool Selecting
        {
            get => _selecting;
            // Every assignment vibrates for 50 ms, including switching the mode off. Leaving the
            // mode while items are selected clears both selection flags on every master-list item.
            // In all cases of leaving the mode, SelectedItems becomes a new empty collection.
            set
            {
                _selecting = value;
                Vibration.Vibrate(50);

                if (!value)
                {
                    if (this.SelectedItems.Count > 0)
                    {
                        foreach (var item in _allItems)
                        {
                            item.CurrentlySelected = false;
                            item.Selected = false;
                        }

                        // Rebuilds Items so the cleared flags are repainted.
                        this.SearchTerm = _searchTerm;
                    }

                    this.SelectedItems = new ObservableCollection<WorkRequestListItem>();
                }
            }
        }

        public ObservableCollection<WorkRequestListItem> SelectedItems { get; set; } = new ObservableCollection<WorkRequestListItem>();
        #endregion

        #region Constructors
        public WorkRequestListViewModel(IMvxNavigationService navigationService,
            IUserService userService,
            IWorkRequestService workRequestService,
            ICategoryService categoryService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _workRequestService = workRequestService;
            _categoryService = categoryService;
        }

        /// <summary>
        /// The user load runs as an unawaited MvxNotifyTask. Until it finishes, User is null and
        /// CanCreate, CanDelete and OnlyAttendantCanGenerateWorkOrder keep their default false.
        /// </summary>
        public override void Prepare()
        {

            base.Prepare();

            MvxNotifyTask.Create(async () =>
            {
                User = await _userService.Get().ConfigureAwait(false);

                // True only when the user has a system option with this Id that is also enabled.
                OnlyAttendantCanGenerateWorkOrder = User.SystemOptions
                .FirstOrDefault(s => s.Id == SystemParameter.WorkRequestOnlyAttendantCanGenerateWorkOrder && s.Enabled) != null;

                CanCreate = User.CanCreate(OptionMenu.WorkRequest);
                CanDelete = User.CanDelete(OptionMenu.WorkRequest);

                // Change notifications are raised only for User and CanCreate. The other flags are
                // read directly by the commands when they run.
                await RaisePropertyChanged(() => User);
                await RaisePropertyChanged(() => CanCreate);
            });
        }

        /// <summary>
        /// Reloading on every appearance means the list is fresh after returning from the detail,
        /// creation or generation screens.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            LoadWorkRequests.Execute();
        }
        #endregion
        #region Commands        
        public IMvxAsyncCommand LoadWorkRequests
        {
            get => new MvxAsyncCommand(async () =>
            {
                // A null result from ResponseBuilder becomes an empty list. Setting SearchTerm to
                // "" then clears any filter and publishes the loaded list.
                var items = await ResponseBuilder.ExecuteAsync(() => _workRequestService.GetList());
                _allItems = items != null ? items : new List<WorkRequestListItem>();
                this.SearchTerm = "";
            });
        }

        public bool IsBusy { get; set; }

        /// <summary>
        /// While this runs, IsBusy makes the guarded commands return early. It synchronizes with
        /// the argument true, then reloads the list.
        /// </summary>
        public IMvxAsyncCommand ForceSynchronizationCommand
        {
            get => new MvxAsyncCommand(async () =>
            {
                IsBusy = true;
                var result = await ResponseBuilder.ExecuteAsync(() => _workRequestService.Synchronize(true));
                await LoadWorkRequests.ExecuteAsync();
                IsBusy = false;
                await RaisePropertyChanged(() => IsBusy);
            });
        }

        /// <summary>
        /// Picks a category before opening the editor. With one root that has one child, that child
        /// is loaded by Id without a picker. With one root and no children, the root itself is
        /// loaded. With two roots, or one root with three children, the picker opens, and a null
        /// dialog result cancels creation. An empty tree leaves Category null and continues.
        /// </summary>
        public IMvxAsyncCommand NewWorkRequestCommand
        {
            get => new MvxAsyncCommand(async () =>
            {
                if (IsBusy)
                    return;
                var workRequest = new WorkRequestDto(){ IsNew = true };

                var categories = await _categoryService.GetAllAsTree();

                var ok = true;

                if (categories.Count > 0)
                {
                    if (categories.Count > 1 || categories[0].Children.Count > 1)
                    {
                        var res = await _navigationService.Navigate<WorkRequestCategoryViewModel, IList<CategoryDto>, DialogResultDto<CategoryDto>>(categories);
                        ok = res != null; 
                        workRequest.Category = res?.Result;
                    }
                    else
                    {
                        workRequest.Category = categories[0].Children.Count > 0 ?
                            await _categoryService.GetById(categories[0].Children[0].Id) :
                            await _categoryService.GetById(categories[0].Id);
                        ok = true;
                    }
                }

                if (ok)
                {
                    // When the location filter option is enabled, a layout must be picked, and a
                    // null result from that screen cancels creation. If no category was chosen, an
                    // empty CategoryDto is passed.
                    if (User.SystemOptions
                    .FirstOrDefault(s => s.Id == SystemParameter.FilterLocation && s.Enabled) != null)
                    {
                        workRequest.Layout = await _navigationService.Navigate<LayoutViewModel, CategoryDto, LayoutDto>(workRequest.Category ?? new CategoryDto());
                        ok = workRequest.Layout != null;
                    }

                    if (ok)
                    {
                        // Android opens the root view model; other platforms open the plain work
                        // request view model.
                        if (DeviceInfo.Platform == DevicePlatform.Android)
                            await _navigationService.Navigate<WorkRequestRootViewModel, WorkRequestDto>(workRequest);
                        else
                            await _navigationService.Navigate<WorkRequestViewModel, WorkRequestDto>(workRequest);
                    }
                }
            });
        }

        public IMvxAsyncCommand<WorkRequestListItem> ItemSelectedCommand
        {
            // In selection mode, an item is eligible only if three conditions hold. CanBeSelected
            // is true. CanCreateWorkOrder is not false (null counts as allowed). If the
            // attendant-only option is on, the item's AttendantId equals the current user's Staff
            // Id. Tapping an ineligible item does nothing. Outside selection mode, the full
            // request is fetched by Id and opened.
            get => new MvxAsyncCommand<WorkRequestListItem>(async (item) =>
            {
                if (IsBusy)
                    return;
                if (Selecting)
                {
                    if (item.CanBeSelected && (!item.CanCreateWorkOrder.HasValue || item.CanCreateWorkOrder.Value) &&
                    (!OnlyAttendantCanGenerateWorkOrder || (OnlyAttendantCanGenerateWorkOrder && item.AttendantId.HasValue && User.Staff.Id == item.AttendantId.Value)))
                    {
                        // The item is added only when no selected entry shares its Guid and it has
                        // neither a WorkOrderId nor a GenerateWorkOrderId. In every other case the
                        // tap deselects and removes it.
                        if (SelectedItems.FirstOrDefault(w => w.Guid == item.Guid) == null &&
                        !item.WorkOrderId.HasValue && !item.GenerateWorkOrderId.HasValue)
                        {
                            SelectedItems.Add(item);
                            item.CurrentlySelected = true;
                            item.Selected = true;
                        }
                        else
                        {
                            item.CurrentlySelected = false;
                            item.Selected = false;
                            SelectedItems.Remove(item);
                        }

                        // Only Android rebuilds Items here so the changed flags are repainted.
                        if (DeviceInfo.Platform == DevicePlatform.Android)
                            this.SearchTerm = _searchTerm;
                    }
                }
                else
                {
                    var workRequest = await ResponseBuilder.ExecuteAsync(() => _workRequestService.GetById(item.Id));

                    if (DeviceInfo.Platform == DevicePlatform.Android)
                        await _navigationService.Navigate<WorkRequestRootViewModel, WorkRequestDto>(workRequest);
                    else
                        await _navigationService.Navigate<WorkRequestViewModel, WorkRequestDto>(workRequest);
                }
            });
        }


        /// <summary>
        /// The index refers to the filtered Items collection, not to the master list.
        /// </summary>
        public IMvxAsyncCommand<int> DeleteRowCommand
        {
            get => new MvxAsyncCommand<int>(async (int index) =>
            {
                await Delete(Items[index].Id);

            });
        }

        public IMvxAsyncCommand<WorkRequestListItem> DeleteSwipedItemCommand
        {
            get => new MvxAsyncCommand<WorkRequestListItem>(async (request) =>
            {
                await Delete(request.Id);

            });
        }

        /// <summary>
        /// Restores a locally removed item by Id. An Id that is not found changes nothing.
        /// </summary>
        public IMvxCommand<int> UndoCommand
        {
            get => new MvxCommand<int>((int id) =>
            {
                var item = _deletedItems.FirstOrDefault(x => x.Id == id);

                if (item != null)
                {
                    _deletedItems.Remove(item);
                    this._allItems.Add(item);

                    // Add appends at the end, so the master list is re-sorted newest first by
                    // CreatedDate to put the item back in order.
                    this._allItems = _allItems.OrderByDescending(o => o.CreatedDate)
                    .ToList();

                    this.SearchTerm = _searchTerm;
                }
            });
        }

        /// <summary>
        /// Removes the request only from the local lists, with no service call, so UndoCommand can
        /// restore it. Without delete permission, an orange toast shows for 3000 ms instead. The
        /// return value tells the caller whether the removal happened, and Items is refreshed in
        /// both cases.
        /// </summary>
        public bool RemoveItemCommand(WorkRequestListItem request)
        {
            if (CanDelete)
            {
                if (_deletedItems == null)
                    _deletedItems = new List<WorkRequestListItem>();

                _deletedItems.Add(request);
                _allItems.Remove(request);
            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NotHavePermission)
                .SetDuration(3000)
                .SetBackgroundColor(System.Drawing.Color.Orange)
            );
            }

            this.SearchTerm = _searchTerm;

            return CanDelete;
        }

        /// <summary>
        /// Only iOS asks for confirmation; other platforms delete through the service at once. This
        /// method does not touch _allItems, so the closing refresh rebuilds Items from the master
        /// list as it stands.
        /// </summary>
        private async Task Delete(int id)
        {
            if (CanDelete)
            {
                var result = true;
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    result = await UserDialogs.Instance.ConfirmAsync(AppResources.DeleteMessage, AppResources.DeleteTitle, AppResources.DeleteYes, AppResources.DeleteNo);
                }

                if (result)
                {
                    await ResponseBuilder.ExecuteAsync(async () =>
                    {
                        await this._workRequestService.Delete(id);
                        return true;
                    }, true);
                }

            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NotHavePermission)
                .SetDuration(3000)
                .SetBackgroundColor(System.Drawing.Color.Orange)
                );
            }

            this.SearchTerm = _searchTerm;
        }

        /// <summary>
        /// An alert is shown and nothing else happens when nothing is selected. The selection is
        /// passed to the generation screen as a List copy. A non-null result clears the selection
        /// and reloads the list. A null result keeps the selection as it was.
        /// </summary>
        public IMvxAsyncCommand CreateWorkOrderCommand
        {
            get => new MvxAsyncCommand(async () =>
            {
                if (IsBusy)
                    return;
                
                if (SelectedItems.Count == 0)
                {
                    await UserDialogs.Instance.AlertAsync(AppResources.NoItemsSelected, AppResources.Warning, AppResources.Ok);
                    return;
                }

                var workAssets = await _navigationService.Navigate<WorkRequestGenerateWorkOrderViewModel, List<WorkRequestListItem>, GenerateWorkOrderDto>(SelectedItems.ToList());

                if (workAssets != null)
                {
                    this.SelectedItems = new ObservableCollection<WorkRequestListItem>();
                    await RaisePropertyChanged(() => SelectedItems);

                    await LoadWorkRequests.ExecuteAsync();
                }
                
            });
        }

        /// <summary>
        /// Uses the same eligibility rule as ItemSelectedCommand, so the mode cannot be toggled
        /// from an ineligible item. Entering the mode makes the pressed item the first selection.
        /// Here only CurrentlySelected is set, not Selected. Toggling the mode off leaves the
        /// clearing to the Selecting setter.
        /// </summary>
        public IMvxAsyncCommand<WorkRequestListItem> EnterSelectMultipleCommand
        {
            get => new MvxAsyncCommand<WorkRequestListItem>(async (item) =>
            {
                if (IsBusy)
                    return;

                if(item.CanBeSelected && (!item.CanCreateWorkOrder.HasValue || item.CanCreateWorkOrder.Value) &&
                (!OnlyAttendantCanGenerateWorkOrder || (OnlyAttendantCanGenerateWorkOrder && item.AttendantId.HasValue && User.Staff.Id == item.AttendantId.Value)))
                {
                    this.Selecting = !this.Selecting;

                    if (Selecting)
                    {
                        if (SelectedItems.FirstOrDefault(w => w.Guid == item.Guid) == null &&
                        !item.WorkOrderId.HasValue && !item.GenerateWorkOrderId.HasValue)
                        {
                            SelectedItems.Add(item);
                            item.CurrentlySelected = true;
                        }
                        else
                        {
                            item.CurrentlySelected = false;
                            SelectedItems.Remove(item);
                        }

                        this.SearchTerm = _searchTerm;
                    }
                }
            });
        }

        /// <summary>
        /// iOS passes a row index into the filtered Items collection; the Android command passes
        /// the item itself.
        /// </summary>
        public IMvxCommand<int> AuthorizeCommand_iOS
        {
            get => new MvxCommand<int>((int index) =>
            {
                this.Authorize(Items[index]);

            });
        }

        public IMvxCommand<WorkRequestListItem> AuthorizeCommand_Android
        {
            get => new MvxCommand<WorkRequestListItem>((WorkRequestListItem item) =>
            {                
                this.Authorize(item);
            });
        }

        /// <summary>
        /// Shows an action sheet titled with the request number, offering Authorize, Not authorize
        /// and Cancel. Each of the first two calls SetAutorization with true or false, then reloads
        /// the list so the new state shows. A null item, or a busy view, shows no sheet.
        /// </summary>
        private void Authorize(WorkRequestListItem item) 
        {
            if (IsBusy)
                return;

            if (item != null)
            {
                var ac = new ActionSheetConfig()
                {
                    Title = AppResources.AuthorizeRequest + " " + item.NumberString,
                    Cancel = new ActionSheetOption(AppResources.Cancel)
                };

                ac.Add(AppResources.Authorize, async () =>
                {
                    var result = await ResponseBuilder.ExecuteAsync(async () =>
                    {
                        await this._workRequestService.SetAutorization(item.Id, true);
                        return true;
                    }, true);

                    await LoadWorkRequests.ExecuteAsync();

                });

                ac.Add(AppResources.NotAuthorize, async () =>
                {
                    var result = await ResponseBuilder.ExecuteAsync(async () =>
                    {
                        await this._workRequestService.SetAutorization(item.Id, false);
                        return true;
                    }, true);

                    await LoadWorkRequests.ExecuteAsync();
                });

                UserDialogs.Instance.ActionSheet(ac);
            }
        }
        #endregion
    }
}
