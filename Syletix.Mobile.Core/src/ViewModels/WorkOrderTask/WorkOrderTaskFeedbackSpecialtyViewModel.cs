/*
 * Edits the specialties of a work order task feedback. The working list is Items, and it is
 * mirrored onto every task: after each add, edit, removal or undo, each task's Specialties is
 * replaced by a fresh list copied from Items. Removed entries are kept in _deletedItems so
 * UndoCommand can restore them by specialty id. New and edited entries come back from
 * WorkOrderTaskFeedbackAddSpecialtyViewModel, which receives the deduplicated specialties of all
 * tasks. Prepare must run first, because every command reads _workOrderTasks and Items.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using WorkOrderDto = Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder.WorkOrderDto;
using System.Collections.ObjectModel;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackSpecialtyViewModel : MvxViewModel<WorkOrderTaskFeedbackDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private WorkOrderDto _workOrder;
        private IList<WorkOrderTaskDto> _workOrderTasks;
        /// <summary>
        /// Stays null until the first removal creates it.
        /// </summary>
        private IList<WorkOrderTaskSpecialtyDto> _deletedItems { get; set; }

        public ObservableCollection<WorkOrderTaskSpecialtyDto> Items { get; set; }

        public bool CanEdit { get; set; }

        public WorkOrderTaskFeedbackSpecialtyViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(WorkOrderTaskFeedbackDto parameter)
        {
            _workOrder = parameter.WorkOrder;
            _workOrderTasks = parameter.Tasks;

            // Editing is allowed only when the first task is editable and WithAuthorization is
            // false; this single flag also controls swiping and adding.
            CanEdit = _workOrderTasks[0].CanEdit && !_workOrderTasks[0].WithAuthorization;

            // With more than one task the list starts empty even if the first task has
            // specialties, so the first change in a multi-task edit overwrites every task's list
            // with only the new entries. A single task with null Specialties also starts empty.
            if (_workOrderTasks.Count > 1 || _workOrderTasks[0].Specialties == null)
            {
                Items = new ObservableCollection<WorkOrderTaskSpecialtyDto>();
            }
            else if (_workOrderTasks[0].Specialties != null)
            {
                Items = new ObservableCollection<WorkOrderTaskSpecialtyDto>(_workOrderTasks[0].Specialties);
            }

            foreach (var item in Items)
            {
                item.CanBeSwiped = CanEdit;
            }

            RaisePropertyChanged(() => CanEdit);
            RaisePropertyChanged(() => Items);
        }

        /// <summary>
        /// Each access to these command properties builds a new command instance. Undo requires an
        /// earlier removal of an item with the given Specialty.Id, because First throws when
        /// nothing matches. The restored item is appended at the end of Items, not at its old
        /// position.
        /// </summary>
        public IMvxCommand<int> UndoCommand => new MvxCommand<int>((id) =>
        {
            var deletedItem = _deletedItems.First(x => x.Specialty.Id == id);
            _deletedItems.Remove(deletedItem);
            Items.Add(deletedItem);

            // Every task gets its own copy of Items: with two tasks and Items [A, B], both tasks
            // end up with separate lists holding A and B.
            foreach (var task in _workOrderTasks)
            {
                task.Specialties = Items.ToList();
            }

            RaisePropertyChanged(() => Items);
        });

        /// <summary>
        /// index is the item's position in Items at the moment the command runs.
        /// </summary>
        public IMvxAsyncCommand<int> RemoveItemCommand => new MvxAsyncCommand<int>(async (index) =>
        {
            // Deleted items are kept in _deletedItems so UndoCommand can restore them. Removal
            // also updates the tasks' Specialties lists.
            var deleteAction = new System.Action(() =>
            {
                if (_deletedItems == null)
                {
                    _deletedItems = new List<WorkOrderTaskSpecialtyDto>();
                }

                _deletedItems.Add(Items[index]);
                Items.RemoveAt(index);

                foreach (var task in _workOrderTasks)
                {
                    task.Specialties = Items.ToList();
                }

                RaisePropertyChanged(() => Items);
            });

            // Only iOS asks for confirmation first, and declining leaves everything unchanged;
            // other platforms delete at once.
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                if ((await UserDialogs.Instance
                    .ConfirmAsync(AppResources.DeleteMessage, AppResources.DeleteTitle, AppResources.DeleteYes,
                        AppResources.DeleteNo)))
                {
                    deleteAction();
                }
            }
            else
            {
                deleteAction();
            }


        });

        public IMvxAsyncCommand NewSpecialtyCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit)
            {
                // The specialties of all tasks are merged, with null lists counted as empty, and
                // duplicates by Specialty.Id collapse to the first one seen: tasks [A(1), B(2)]
                // and [A'(1)] give [A, B].
                var specialtyDto = await _navigationService.Navigate<
                    WorkOrderTaskFeedbackAddSpecialtyViewModel, WorkOrderTaskAddSpecialtyDto,
                    WorkOrderTaskSpecialtyDto>(new WorkOrderTaskAddSpecialtyDto()
                {
                    Specialties = _workOrderTasks.SelectMany(x => x.Specialties ?? Enumerable.Empty<WorkOrderTaskSpecialtyDto>())
                        .GroupBy(x => x.Specialty.Id).Select(x => x.First()).ToList(),
                    Tasks = _workOrderTasks,
                });

                // A null result means nothing was returned, so neither Items nor the tasks change.
                if (specialtyDto != null)
                {
                    Items.Add(specialtyDto);

                    foreach (var task in _workOrderTasks)
                    {
                        task.Specialties = Items.ToList();
                    }

                    await RaisePropertyChanged(() => Items);
                }
            }
        });

        public IMvxAsyncCommand<WorkOrderTaskSpecialtyDto> ItemSelectedCommand =>
            new MvxAsyncCommand<WorkOrderTaskSpecialtyDto>(async (WorkOrderTaskSpecialtyDto item) =>
            {
                // Uses the same merged list as adding, and passes the selected item as Specialty
                // so the add screen opens on it.
                var specialtyDto = await _navigationService.Navigate<
                    WorkOrderTaskFeedbackAddSpecialtyViewModel, WorkOrderTaskAddSpecialtyDto,
                    WorkOrderTaskSpecialtyDto>(new WorkOrderTaskAddSpecialtyDto()
                {
                    Specialties = _workOrderTasks.SelectMany(x => x.Specialties)
                        .GroupBy(x => x.Specialty.Id).Select(x => x.First()).ToList(),
                    Specialty = item,
                    Tasks = _workOrderTasks,
                });

                if (specialtyDto != null)
                {
                    // A non-null result rebuilds Items as a new collection holding the same
                    // elements instead of adding the result. It then copies that collection to
                    // every task and notifies the view.
                    Items = new ObservableCollection<WorkOrderTaskSpecialtyDto>(Items);

                    foreach (var task in _workOrderTasks)
                    {
                        task.Specialties = Items.ToList();
                    }

                    await RaisePropertyChanged(() => Items);
                }
            });

        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            // Closes this view model through the navigation service.
            await _navigationService.Close(this);
        });
    }
}
