/*
 * Lets the user list, add, edit and remove the non-tool materials of one or more work order tasks.
 * Prepare fills the shared Items collection from the first task only. Each command that changes
 * Items then rewrites every task's Supplies as that task's own tools followed by the current
 * Items, so all tasks carry the same material list. Removed items are kept in _deletedItems so
 * that UndoCommand can put them back. Adding and editing go through the add-material screen, which
 * receives the combined supplies of all tasks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using SyleBex.Support;
using System.Linq;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.WorkOrderTask
{
    public class WorkOrderTaskFeedbackMaterialViewModel : MvxViewModel<WorkOrderTaskFeedbackDto>
    {
        #region "Fields"
        private readonly IMvxNavigationService _navigationService;
        private WorkOrderDto _workOrder;
        private IList<WorkOrderTaskDto> _workOrderTasks;
        #endregion

        #region "Properties"
        /// <summary>
        /// Created on the first removal and stays null until then.
        /// </summary>
        private IList<WorkOrderTaskSupplyDto> _deletedItems { get;set; }
        public ObservableCollection<WorkOrderTaskSupplyDto> Items { get; set; }
        public bool CanEdit { get; set; }
        #endregion

        #region Constructors
        public WorkOrderTaskFeedbackMaterialViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        #endregion

        #region Mvx
        /// <summary>
        /// On iOS the view model closes itself whenever its view disappears.
        /// </summary>
        public async override void ViewDisappearing()
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                await _navigationService.Close(this);
            }
        }

        public override void Prepare(WorkOrderTaskFeedbackDto parameter)
        {
            _workOrder = parameter.WorkOrder;
            _workOrderTasks = parameter.Tasks;
            // Edit rights are read from the first task only, so Tasks must hold at least one
            // entry.
            CanEdit = (_workOrderTasks[0].CanEdit && !_workOrderTasks[0].WithAuthorization);
            // With several tasks the list starts empty even if they have materials. With one task
            // its supplies minus tools are shown, e.g. {drill (tool), cable, tape} gives Items
            // {cable, tape}.
            if (_workOrderTasks.Count > 1 || _workOrderTasks[0].Supplies == null)
                Items = new ObservableCollection<WorkOrderTaskSupplyDto>();
            else if (_workOrderTasks[0].Supplies != null)
                Items = new ObservableCollection<WorkOrderTaskSupplyDto>(_workOrderTasks[0].Supplies.Where(x => !x.Supply.IsTool));

            //cada uno de los items lo tengo que chequear si no se puedeeditar, no se puede borrar y por tanto el swipe tiene q estar destacado
            foreach (var item in Items)
                item.CanBeSwiped = CanEdit && !item.HasInternalOrder && !item.HasEgress;

            RaisePropertyChanged(() => CanEdit);
            RaisePropertyChanged(() => Items);
        }

        #endregion

        #region Commands

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await _navigationService.Close(this);
                });
            }
        }

        public IMvxCommand<int> UndoCommand
        {
            get
            {
                return new MvxCommand<int>((id) =>
                {
                    // The argument is a Supply.Id, not an index, and First throws if no removed
                    // item has it. The restored item goes to the end of Items, not back to its old
                    // position.
                    var item = _deletedItems.First(x => x.Supply.Id == id);
                    _deletedItems.Remove(item);
                    Items.Add(item);
                    // Example: a task with supplies {tool T, M1, M2} and Items {M1, M3} ends with
                    // {T, M1, M3}. The same item objects end up in every task's list.
                    foreach (var task in _workOrderTasks)
                    {
                        if (task.Supplies != null)
                            task.Supplies.RemoveAll(x => !x.Supply.IsTool);
                        task.Supplies = task.Supplies.Concat(Items).ToList();
                    }
                    RaisePropertyChanged(() => Items);
                });
            }
        }

        public IMvxAsyncCommand<int> RemoveItemCommand
        {
            get
            {
                // The argument is a position in Items, read when the removal actually runs.
                return new MvxAsyncCommand<int>(async (index) =>
                {
                    // Wrapped in an action so the same removal can run either after confirmation
                    // or straight away.
                    Action deleteAction = new Action(() =>
                    {
                        if (_deletedItems == null)
                            _deletedItems = new List<WorkOrderTaskSupplyDto>();

                        //lo agrego a los eliminados
                        _deletedItems.Add(Items[index]);
                        Items.RemoveAt(index);
                        foreach (var task in _workOrderTasks)
                        {
                            if(task.Supplies != null)
                                task.Supplies.RemoveAll(x => !x.Supply.IsTool);
                            task.Supplies = task.Supplies.Concat(Items).ToList();
                        }
                        RaisePropertyChanged(() => Items);
                    });
                    // Only iOS asks for confirmation, and declining leaves Items and the tasks
                    // untouched. Other platforms delete at once.
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        if (await UserDialogs.Instance.ConfirmAsync(AppResources.DeleteMessage, AppResources.DeleteTitle, AppResources.DeleteYes, AppResources.DeleteNo))
                        {
                            deleteAction.Invoke();
                        }
                    }
                    else
                    {
                        deleteAction.Invoke();
                    }
                });
            }
        }

        public IMvxAsyncCommand NewMaterialCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Without edit rights the command does nothing.
                    if (CanEdit)
                    {
                        // The add screen gets every task's supplies, tools included, with
                        // duplicates by Supply.Id dropped and the first one seen kept: tasks with
                        // {5, 7} and {5, 9} yield {5, 7, 9}. Asset and the realization-date flag
                        // come from the first task.
                        var result = await _navigationService.Navigate<WorkOrderTaskFeedbackAddMaterialViewModel, WorkOrderTaskAddSupplyDto, WorkOrderTaskSupplyDto>(
                            new WorkOrderTaskAddSupplyDto() { Supplies = _workOrderTasks.SelectMany(x => x.Supplies)
                                .GroupBy(x => x.Supply.Id)
                                .Select(x => x.First())
                                .ToList(), Asset = _workOrderTasks[0].Asset, HasRealizationDate = _workOrderTasks[0].RealizationDate.HasValue, Tasks = _workOrderTasks }) ;
                        // A null result means nothing came back, so the lists stay as they are.
                        if (result != null)
                        {
                            Items.Add(result);
                            foreach (var task in _workOrderTasks)
                            {
                                if (task.Supplies != null)
                                    task.Supplies.RemoveAll(x => !x.Supply.IsTool);
                                task.Supplies = task.Supplies.Concat(Items).ToList();
                            }
                            await RaisePropertyChanged(() => Items);
                        }
                    }
                });
            }
        }

        public IMvxAsyncCommand<WorkOrderTaskSupplyDto> ItemSelectedCommand
        {
            get
            {
                // Uses the same screen as NewMaterialCommand but passes the tapped item as Supply.
                // There is no CanEdit check and no realization-date flag.
                return new MvxAsyncCommand<WorkOrderTaskSupplyDto>(async (item) =>
                {
                    var result = await _navigationService.Navigate<WorkOrderTaskFeedbackAddMaterialViewModel, WorkOrderTaskAddSupplyDto, WorkOrderTaskSupplyDto>(
                            new WorkOrderTaskAddSupplyDto()
                            {
                                Supplies = _workOrderTasks.SelectMany(x => x.Supplies)
                                .GroupBy(x => x.Supply.Id)
                                .Select(x => x.First())
                                .ToList(),
                                Supply = item,
                                Asset = _workOrderTasks[0].Asset,
                                Tasks = _workOrderTasks
                            })
                        ;
                    if (result != null)
                    {
                        // The returned object is not added. Instead, Items is replaced by a new
                        // collection holding the same elements before the tasks are resynced and
                        // the change is raised.
                        Items = new ObservableCollection<WorkOrderTaskSupplyDto>(Items);
                        foreach (var task in _workOrderTasks)
                        {
                            if (task.Supplies != null)
                                task.Supplies.RemoveAll(x => !x.Supply.IsTool);
                            task.Supplies = task.Supplies.Concat(Items).ToList();
                        }
                        await RaisePropertyChanged(() => Items);
                    }
                
                });
            }
        }
        #endregion
    }
}
