/*
 * Shows and edits the tool supplies of one or more work-order tasks passed in through Prepare.
 * Items is the editable tool list, and after every add, remove or undo the same write-back loop
 * makes it the tool list of each task. Each task keeps its non-tool supplies. Removed entries wait
 * in a private list so that UndoCommand can restore them. Adding and editing both open
 * WorkOrderTaskFeedbackAddToolViewModel and use the supply it returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackToolViewModel : BaseViewModel<WorkOrderTaskFeedbackDto>
    {
        #region Variables

        readonly IMvxNavigationService _navigationService;

        private IList<WorkOrderTaskDto> _workOrderTasks;

        /// <summary>
        /// Created lazily on the first removal and keyed by Supply.Id when an entry is restored.
        /// </summary>
        private IList<WorkOrderTaskSupplyDto> _deletedItems { get; set; }

        #endregion

        #region Properties

        public ObservableCollection<WorkOrderTaskSupplyDto> Items { get; set; }

        private WorkOrderDto _workOrder;

        public bool CanEdit { get; set; }

        #endregion

        #region Constructor

        public WorkOrderTaskFeedbackToolViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(WorkOrderTaskFeedbackDto parameter)
        {
            _workOrder = parameter.WorkOrder;
            _workOrderTasks = parameter.Tasks;

            // Editing rights come only from the first task, so the list needs at least one task. A
            // task that needs authorization is read-only even when its CanEdit flag is set.
            CanEdit = _workOrderTasks[0].CanEdit && !_workOrderTasks[0].WithAuthorization;

            // With several tasks the list starts empty, because their tool lists can differ. Only
            // a single task with supplies seeds Items, and only with its tool entries.
            if (_workOrderTasks.Count > 1 || _workOrderTasks[0].Supplies == null)
            {
                Items = new ObservableCollection<WorkOrderTaskSupplyDto>();
            }
            else if (_workOrderTasks[0].Supplies != null)
            {
                Items = new ObservableCollection<WorkOrderTaskSupplyDto>(_workOrderTasks[0].Supplies.Where(x => x.Supply.IsTool));
            }

            foreach (var item in Items)
            {
                // An entry that already has an internal order or an egress can never be swiped
                // away, even when the screen is editable.
                item.CanBeSwiped = CanEdit && !item.HasInternalOrder && !item.HasEgress;
            }

            RaisePropertyChanged(() => CanEdit);
            RaisePropertyChanged(() => Items);
        }

        #endregion

        #region Commands

        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

        public IMvxCommand<int> UndoCommand => new MvxCommand<int>((id) =>
        {
            // First throws if no removed entry has this supply id. A restored entry goes to the
            // end of Items, not back to its old position.
            var item = _deletedItems.First(x => x.Supply.Id == id);
            _deletedItems.Remove(item);
            Items.Add(item);

            // Drops each task's tool entries and appends the current Items, so every task ends up
            // with the same tool list.
            foreach (var task in _workOrderTasks)
            {
                if (task.Supplies != null)
                {
                    task.Supplies.RemoveAll(x => x.Supply.IsTool);
                }

                task.Supplies = task.Supplies.Concat(Items).ToList();
            }

            RaisePropertyChanged(() => Items);
        });

        public IMvxAsyncCommand<int> RemoveItemCommand => new MvxAsyncCommand<int>(async (index) =>
        {
            // Holds the removal so that iOS can run it only after the user confirms, while other
            // platforms run it at once.
            Action deleteAction = () =>
            {
                if (_deletedItems == null)
                {
                    _deletedItems = new List<WorkOrderTaskSupplyDto>();
                }

                // The entry is saved before it leaves Items so that UndoCommand can put it back.
                _deletedItems.Add(Items[index]);
                Items.RemoveAt(index);

                foreach (var task in _workOrderTasks)
                {
                    if (task.Supplies != null)
                    {
                        task.Supplies.RemoveAll(x => x.Supply.IsTool);
                    }

                    task.Supplies = task.Supplies.Concat(Items).ToList();
                }

                RaisePropertyChanged(() => Items);

            };

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                if (await UserDialogs.Instance.ConfirmAsync(AppResources.DeleteMessage, AppResources.DeleteTitle, AppResources.DeleteYes, AppResources.DeleteNo))
                {
                    deleteAction();
                }
            }
            else
            {
                deleteAction();
            }
        });

        public IMvxAsyncCommand NewMaterialCommand => new MvxAsyncCommand(async () =>
        {
            // Does nothing on a read-only screen.
            if (CanEdit)
            {
                var response = await _navigationService.Navigate<WorkOrderTaskFeedbackAddToolViewModel, WorkOrderTaskAddSupplyDto, WorkOrderTaskSupplyDto>(
                new WorkOrderTaskAddSupplyDto
                {
                    Supplies = _workOrderTasks
                        .SelectMany(x => x.Supplies)
                        .GroupBy(x => x.Supply.Id)
                        .Select(x => x.First())
                        .ToList(),
                    Tasks = _workOrderTasks
                });

                if (response != null)
                {
                    Items.Add(response);

                    foreach (var task in _workOrderTasks)
                    {
                        if (task.Supplies != null)
                        {
                            task.Supplies.RemoveAll(x => x.Supply.IsTool);
                        }

                        task.Supplies = task.Supplies.Concat(Items).ToList();
                    }

                    await RaisePropertyChanged(() => Items);
                }
            }

        });

        public IMvxAsyncCommand<WorkOrderTaskSupplyDto> ItemSelectedCommand => new MvxAsyncCommand<WorkOrderTaskSupplyDto>(async (item) =>
        {
            var response = await _navigationService.Navigate<WorkOrderTaskFeedbackAddToolViewModel, WorkOrderTaskAddSupplyDto, WorkOrderTaskSupplyDto>(
            new WorkOrderTaskAddSupplyDto
            {
                Supplies = _workOrderTasks
                        .SelectMany(x => x.Supplies)
                        .GroupBy(x => x.Supply.Id)
                        .Select(x => x.First())
                        .ToList(),
                Supply = item,
                Tasks = _workOrderTasks
            });

            if (response != null)
            {
                // The returned supply is not added here. Items is replaced by a new collection
                // with the same entries, and the property change then gives bindings a new
                // instance.
                Items = new ObservableCollection<WorkOrderTaskSupplyDto>(Items);

                foreach (var task in _workOrderTasks)
                {
                    if (task.Supplies != null)
                    {
                        task.Supplies.RemoveAll(x => x.Supply.IsTool);
                    }

                    task.Supplies = task.Supplies.Concat(Items).ToList();
                }

                await RaisePropertyChanged(() => Items);
            }
        });

        #endregion
    }
}
