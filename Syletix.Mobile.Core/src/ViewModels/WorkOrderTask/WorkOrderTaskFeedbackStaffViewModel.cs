/*
 * Keeps the staff rows for one or more work order tasks on the feedback screen. Prepare starts a
 * working list from the first task's staff, or starts it empty when several tasks are passed.
 * Initialize loads the current user and then calls LoadStaffs. LoadStaffs may add that user as an
 * auto-assigned row for today, then writes the shared list back onto every task. The remove, undo,
 * add and edit commands each change _items or _deletedItems and then call LoadStaffs again, so the
 * bound Items collection is rebuilt after every change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using System.Collections.ObjectModel;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackStaffViewModel : MvxViewModel<WorkOrderTaskFeedbackDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        /// <summary>
        /// Holds rows taken out by RemoveItemCommand. It stays null until the first removal, and
        /// LoadStaffs appends its rows to each task's Staffs, so removed rows still reach the tasks
        /// with IsDeleted set.
        /// </summary>
        private IList<WorkOrderTaskStaffDto> _deletedItems { get; set; }
        IList<WorkOrderTaskDto> _workOrderTasks;
        private IList<WorkOrderTaskStaffDto> _items { get; set; }
        public ObservableCollection<WorkOrderTaskStaffDto> Items { get; set; }
        WorkOrderDto _workOrder;
        public bool CanEdit { get; set; }
        /// <summary>
        /// The current user is auto-added at most once per view model instance. Clearing this flag
        /// keeps a removed auto-assigned row from coming back on the next reload.
        /// </summary>
        private bool _autoAssignStaff = true;
        UserDto _user;

        public WorkOrderTaskFeedbackStaffViewModel(IMvxNavigationService navigationService, IUserService userService)
        {
            _navigationService = navigationService;
            _userService = userService;
        }

        public override void Prepare(WorkOrderTaskFeedbackDto parameter)
        {
            _workOrder = parameter.WorkOrder;
            _workOrderTasks = parameter.Tasks;
            // Only the first task decides editability. Tasks must hold at least one entry, because
            // index 0 is read directly.
            CanEdit = _workOrderTasks[0].CanEdit && !_workOrderTasks[0].WithAuthorization;
            // With more than one task the list starts empty even if those tasks already have
            // staff. New rows are then shared across all of them.
            if (_workOrderTasks.Count > 1 || _workOrderTasks[0].Staffs == null)
            {
                _items = new List<WorkOrderTaskStaffDto>();
            }
            else if (_workOrderTasks[0].Staffs != null)
            {
                // Copying the list means adds and removes don't touch the task's own list until
                // LoadStaffs assigns the result back.
                _items = new List<WorkOrderTaskStaffDto>(_workOrderTasks[0].Staffs);
            }
            
            RaisePropertyChanged(() => CanEdit);
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // _user must be set before LoadStaffs runs, because it reads _user.Staff.Id.
            _user = await _userService.Get().ConfigureAwait(false);
            await LoadStaffs();
        }

        async Task LoadStaffs()
        {
            // The user is added only when no row matches both their staff Id and today's date. For
            // example, a row for the same person dated yesterday does not block a new row for
            // today.
            if (_items.FirstOrDefault(s => s.Staff.Id == _user.Staff.Id && s.AssignedDate.Date == DateTime.Today.Date) == null && _autoAssignStaff)
            {
                _items.Add(new WorkOrderTaskStaffDto
                {
                    Staff = _user.Staff,
                    AssignedDate = DateTime.Today,
                    InsumedTime = 0,
                    IsModified = true,
                    ShowExecutionValues = false,
                    AutoAssigned = true,
                });
                
                _autoAssignStaff = false;
            }
            // A new sorted collection is built on every call. The property change raised at the
            // end is what makes the view pick it up.
            Items = new ObservableCollection<WorkOrderTaskStaffDto>(_items.OrderBy(s => s.NumberString));
            // Summed over all tasks and divided by the task count, so each staff row gets the
            // average per-task expected time, e.g. tasks of 4 and 2 hours give 3. A task with no
            // ExpectedTime counts as 0.
            var expectedTime = _workOrderTasks.Sum(t => t.ExpectedTime ?? 0);
            foreach (var task in _workOrderTasks)
            {
                if (_deletedItems != null)
                {
                    // Each task gets its own concatenated list that includes deleted rows. Without
                    // deleted rows, every task shares the same _items instance instead.
                    task.Staffs = _items.Concat(_deletedItems).ToList();
                }
                else
                {
                    task.Staffs = _items;
                }
                foreach (var staff in task.Staffs)
                {
                    // CanBeSwiped follows CanEdit, so rows can be swiped only when the screen is
                    // editable.
                    staff.CanBeSwiped = CanEdit;
                    staff.ExpectedTime = expectedTime / _workOrderTasks.Count;
                }
            }
            await RaisePropertyChanged(() => Items);
        }

        public IMvxAsyncCommand<int> UndoCommand =>
            new MvxAsyncCommand<int>(async (id) =>
            {
                // Undo takes a staff Id, not an index, and restores the first deleted row with
                // that Id.
                var item = _deletedItems.First(x => x.Staff.Id == id);
                item.IsDeleted = false;
                _deletedItems.Remove(item);
                _items.Add(item);
                await LoadStaffs();
            });

        public IMvxAsyncCommand<int> RemoveItemCommand =>
            new MvxAsyncCommand<int>(async (index) =>
            {
                Func<Task> deleteAction = async () =>
                {
                    if (_deletedItems == null)
                    {
                        _deletedItems = new List<WorkOrderTaskStaffDto>();
                    }

                    // The index points into the sorted Items. Items holds the same objects as
                    // _items, so Remove finds the row by reference.
                    var deletedItem = Items[index];
                    deletedItem.IsDeleted = true;
                    _deletedItems.Add(deletedItem);
                    _items.Remove(deletedItem);
                    await LoadStaffs();
                };

                // Only iOS asks for confirmation; other platforms delete at once.
                if (Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.iOS)
                {
                    if (await UserDialogs.Instance.ConfirmAsync(AppResources.DeleteMessage, AppResources.DeleteTitle, AppResources.DeleteYes, AppResources.DeleteNo))
                    {
                        await deleteAction();
                    }
                }
                else
                {
                    await deleteAction();
                }
            });


        public IMvxAsyncCommand NewStaffCommand =>
            new MvxAsyncCommand(async () =>
            {
                // The add screen receives staff from every task, deleted rows included. A non-null
                // result is appended as a new row.
                var staff = await _navigationService.Navigate<WorkOrderTaskFeedbackAddStaffViewModel, WorkOrderTaskAddStaffDto, WorkOrderTaskStaffDto>(new WorkOrderTaskAddStaffDto
                {
                    Staffs = _workOrderTasks.SelectMany(x => x.Staffs).ToList(),
                    WorkOrder = _workOrder,
                    Tasks = _workOrderTasks,
                });

                if (staff != null)
                {
                    _items.Add(staff);
                    await LoadStaffs();
                }
            });


        #region Commands
        public IMvxAsyncCommand<WorkOrderTaskStaffDto> ItemSelectedCommand =>
            new MvxAsyncCommand<WorkOrderTaskStaffDto>(async (item) =>
            {
                var staff = await _navigationService.Navigate<WorkOrderTaskFeedbackAddStaffViewModel, WorkOrderTaskAddStaffDto, WorkOrderTaskStaffDto>(new WorkOrderTaskAddStaffDto
                {
                    Staffs = _workOrderTasks.SelectMany(x => x.Staffs).ToList(),
                    Staff = item,
                    WorkOrder = _workOrder,
                    Tasks = _workOrderTasks,
                });
                // The returned object is not added here. A non-null result only triggers a reload
                // of the existing rows, including the selected item.
                if (staff != null)
                {
                    await LoadStaffs();
                }
            });


        public IMvxAsyncCommand Close =>
            new MvxAsyncCommand(async () =>
            {
                // Closes without returning a result. The tasks' Staffs lists were already updated
                // by the last LoadStaffs.
                await _navigationService.Close(this);
            });
        #endregion
    }
}
