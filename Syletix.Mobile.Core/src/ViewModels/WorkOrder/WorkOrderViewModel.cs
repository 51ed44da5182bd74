/*
 * Shows one work order's task list and drives the actions on it: viewing and giving feedback on
 * tasks, marking complementary tasks done or not done, multi-selection, search, deletion with
 * undo, and adding tasks. Prepare stores the list item and loads labels, user and permission
 * flags. Each time the view appears, LoadWorkOrder fetches the order, builds the unfiltered
 * _allItems list and sets SearchTerm. The SearchTerm setter is the one place that rebuilds the
 * bound Items collection from _allItems. Because of this, most commands that change the list
 * reassign SearchTerm to its current value to refresh the view, and commands that open another
 * screen usually run LoadWorkOrder again afterwards.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using SyleBex.ViewModel;
using SyleBex.Support;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using System.Drawing;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;

namespace Syletix.Mobile.Core.ViewModels.WorkOrder
{
    public class WorkOrderViewModel : BaseViewModel<WorkOrderListItem>, ISynchronizableViewModel
    {
        /// <summary>
        /// The injected services are kept for the view model's lifetime and are used by the
        /// commands, which are created fresh on each property read.
        /// </summary>
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IWorkOrderService _workOrderService;
        private readonly IWorkOrderTaskService _workOrderTaskService;
        private readonly ILabelService _labelService;

        /// <summary>
        /// Set by Prepare; its Id is the key LoadWorkOrder uses to fetch the full order.
        /// </summary>
        public WorkOrderListItem WorkOrderListItem;
        /// <summary>
        /// Last order returned by LoadWorkOrder; its Tasks, ComplementaryTasks, authorization and
        /// date fields gate most commands below, and it stays null until the first load finishes.
        /// </summary>
        private WorkOrderDto _workOrder;
        private bool _selecting;
        /// <summary>
        /// Filled by Prepare, or by LoadWorkOrder if Prepare's background load has not finished
        /// yet.
        /// </summary>
        private UserDto _user;
        /// <summary>
        /// Read by Delete and RemoveItemCommand to allow or refuse removal, and also the value
        /// RemoveItemCommand returns.
        /// </summary>
        private bool _canDeleteTask;
        private string _searchTerm;

        public string Title { get; set; }
        public string IssuedDate { get; set; }
        public string Layout { get; set; }
        public string Status { get; set; }
        public string State { get; set; }
        public bool ShowState { get; set; }
        public bool ShowAccordance { get; set; }
        public bool CanEdit { get; set; }
        public bool ShowEditWorkOrder { get; set; }

        /// <summary>
        /// Multi-selection mode flag; the setter vibrates for 50 ms on every assignment, whether
        /// the value changes or not.
        /// </summary>
        public bool Selecting
        {
            get
            {
                return _selecting;
            }

            set
            {
                this._selecting = value;

                Vibration.Vibrate(50);

                // Leaving selection mode clears the CurrentlySelected flag on every selected task
                // and empties SelectedItems; entering it keeps whatever is already selected.
                if (!value)
                {
                    if (SelectedItems.Count > 0)
                    {
                        foreach (var t in SelectedItems)
                        {
                            t.CurrentlySelected = false;
                        }

                        // Items is wrapped in a new collection with the same rows so the bound
                        // list sees a new instance and redraws the cleared selection marks.
                        Items = new ObservableCollection<IWorkOrderTaskListItem>(Items);
                        RaisePropertyChanged(() => Items);
                    }

                    SelectedItems = new ObservableCollection<WorkOrderTaskDto>();
                }                
            }
        }
        public bool CanCreateTask { get; set; }

        public ObservableCollection<IWorkOrderTaskListItem> Items { get; set; }
        /// <summary>
        /// Undo buffer: tasks removed locally by Delete on iOS or by RemoveItemCommand, looked up
        /// by Id in UndoCommand; it stays null until the first removal.
        /// </summary>
        private IList<WorkOrderTaskDto> _deletedItems { get; set; }

        public string SearchTerm
        {
            get
            {
                return _searchTerm;
            }

            set
            {
                _searchTerm = value;

                // An empty or null term shows every row of _allItems; reassigning the current term
                // from other methods is how the visible list gets refreshed.
                if (string.IsNullOrEmpty(_searchTerm))
                {
                    Items = new ObservableCollection<IWorkOrderTaskListItem>(_allItems);
                }
                else
                {
                    // Case-insensitive substring match on six text fields, where a row matches if
                    // any field contains the term; for example "pump" matches a row whose
                    // AssetString is "Main PUMP 3". Only the last four fields are checked for
                    // null.
                    Items = new ObservableCollection<IWorkOrderTaskListItem>(_allItems.Where(g => 
                        g.AssetString.ToLower().Contains(_searchTerm.ToLower()) || 
                        g.LayoutString.ToLower().Contains(_searchTerm.ToLower()) ||
                        (g.PartString != null && g.PartString.ToLower().Contains(_searchTerm.ToLower())) ||
                        (g.TaskString != null && g.TaskString.ToLower().Contains(_searchTerm.ToLower())) ||
                        (g.TaskType != null && g.TaskType.ToLower().Contains(_searchTerm.ToLower())) ||
                        (g.Details != null && g.Details.ToLower().Contains(_searchTerm.ToLower()))
                    ));
                }

                RaisePropertyChanged(() => SearchTerm);
                RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// Starts as an empty configuration so bindings and the iOS command title have an object
        /// before Prepare's load replaces it.
        /// </summary>
        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();
        /// <summary>
        /// Unfiltered rows in display order; Items is always a filtered copy of this list built by
        /// the SearchTerm setter.
        /// </summary>
        private IList<IWorkOrderTaskListItem> _allItems { get; set; } = new List<IWorkOrderTaskListItem>();
        /// <summary>
        /// Tasks picked in selection mode; ItemSelectedCommand matches them with Contains and
        /// EnterSelectMultipleCommand matches them by Id.
        /// </summary>
        public ObservableCollection<WorkOrderTaskDto> SelectedItems { get; set; } = new ObservableCollection<WorkOrderTaskDto>();
         
        public WorkOrderViewModel(IMvxNavigationService navigationService,
                                  IUserService userService,
                                  IWorkOrderService workOrderService,
                                  IWorkOrderTaskService workOrderTaskService,
                                  ILabelService labelService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _workOrderService = workOrderService;
            _workOrderTaskService = workOrderTaskService;
            _labelService = labelService;
        }

        /// <summary>
        /// The work is started as a notify task and not awaited, so Prepare returns before labels
        /// and user are loaded and LoadWorkOrder can run first.
        /// </summary>
        public override void Prepare(WorkOrderListItem workOrder)
        {
            WorkOrderListItem = workOrder;

            MvxNotifyTask.Create(async () =>
            {
                Title = string.Format("{0} #{1}", AppResources.WOAcronym, workOrder.Number);

                var labels = await _labelService.Get().ConfigureAwait(false);
                Labels = labels;

                var user = await _userService.Get().ConfigureAwait(false);
                _user = user;
                // Permission flags come from the user's rights on the work order task menu option.
                CanEdit = _user.CanEdit(OptionMenu.WorkOrderTask);
                _canDeleteTask = _user.CanDelete(OptionMenu.WorkOrderTask);
                CanCreateTask = _user.CanCreate(OptionMenu.WorkOrderTask);

                // Only Labels, Title and CanEdit are announced here; CanCreateTask reaches
                // bindings through the RaiseAllPropertiesChanged call in LoadWorkOrder.
                await RaisePropertyChanged(() => Labels);
                await RaisePropertyChanged(() => Title);
                await RaisePropertyChanged(() => CanEdit);
            });
        }

        /// <summary>
        /// Reloads every time the view appears, so changes made on screens reached by navigation
        /// show up on return.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Execute only starts the background load and returns at once.
            LoadWorkOrder.Execute();
        }

        /// <summary>
        /// Each read returns a new command whose action starts a fire-and-forget load; callers that
        /// execute it cannot await the reload.
        /// </summary>
        public IMvxCommand LoadWorkOrder
        {
            get
            {
                return new MvxCommand(() =>
                {
                    MvxNotifyTask.Create(async () =>
                    {
                        // A null result, whether from ResponseBuilder or the service, sends
                        // control to the else branch, which closes this screen.
                        _workOrder = await ResponseBuilder.ExecuteAsync(async () =>
                        {
                            return await _workOrderService.GetById(WorkOrderListItem.Id, false);
                        });

                        if (_workOrder != null)
                        {
                            // The order list is built as initial complementary tasks, then regular
                            // tasks in the order the service returns them, then the other
                            // complementary tasks; for example, tasks [A, B] with complementary
                            // [C1 initial, C2 not] give [C1, A, B, C2].
                            var tasks = _workOrder.Tasks != null
                            ? _workOrder.Tasks.Select(x => { return (IWorkOrderTaskListItem)x; }).ToList()
                            : new List<IWorkOrderTaskListItem>();

                            if (_workOrder.ComplementaryTasks != null && _workOrder.ComplementaryTasks.Count > 0)
                            {
                                tasks.InsertRange(0, _workOrder.ComplementaryTasks.Where(x => x.Initial));
                                tasks.AddRange(_workOrder.ComplementaryTasks.Where(x => !x.Initial));
                            }

                            _allItems = tasks;

                            IssuedDate = _workOrder.CreatedDate.ToString("dd/MM/yyyy HH:mm");

                            var layoutPath = _workOrder.Layout.Path.Split('/');
                            Layout = layoutPath[(layoutPath.Length - 1)].Trim();
                            Status = _workOrder.Status;
                            ShowState = _workOrder.State != null;
                            State = _workOrder.State?.Description;

                            // Prepare's user load may not have finished yet, so the user is
                            // fetched here when it is still missing.
                            if (_user == null) _user = await _userService.Get();
                            // The accordance option needs the user's enterprise to equal one fixed
                            // value, every regular task to have a realization date, and According
                            // to be unset or false.
                            ShowAccordance = (_user.Enterprise.ToLower() == "telmevio" &&
                                              _workOrder.Tasks.Count == _workOrder.Tasks.Count(x => x.RealizationDate.HasValue) &&
                                              (!_workOrder.According.HasValue || !_workOrder.According.Value));

                            // Editing is offered only while the order has no close date, and then
                            // only when the user may create tasks or edit orders, or accordance is
                            // shown.
                            ShowEditWorkOrder = !_workOrder.CloseDate.HasValue && (_user.CanCreate(OptionMenu.WorkOrderTask) || _user.CanEdit(OptionMenu.WorkOrder) || ShowAccordance) ;

                            // Setting an empty term fills Items with all of _allItems, so any
                            // earlier search is cleared on each reload.
                            SearchTerm = "";

                            // Announces every property at once, which covers the plain
                            // auto-properties set above.
                            await this.RaiseAllPropertiesChanged();
                        }
                        else
                        {
                            await _navigationService.Close(this);
                        }
                    });
                });
            }
        }

        public bool IsBusy { get; set; }

        /// <summary>
        /// Asks the work order service to synchronize, then reloads; IsBusy blocks the other
        /// busy-checking commands for the duration.
        /// </summary>
        public IMvxAsyncCommand ForceSynchronizationCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    IsBusy = true;

                    await ResponseBuilder.ExecuteAsync(async () =>
                    {
                        return await _workOrderService.Synchronize(true);
                    });

                    // The reload is started but not awaited, so IsBusy goes back to false before
                    // the new data arrives.
                    LoadWorkOrder.Execute();
                    IsBusy = false;

                    // Only the reset value is announced; setting IsBusy to true above raises no
                    // change notification.
                    await RaisePropertyChanged(() => IsBusy);
                });
            }
        }

        public IMvxAsyncCommand<IWorkOrderTaskListItem> ItemSelectedCommand
        {
            get
            {
                return new MvxAsyncCommand<IWorkOrderTaskListItem>(async (IWorkOrderTaskListItem item) =>
                {
                    if (IsBusy) { return; }

                    // Complementary tasks open a Done/Not done sheet only while Realized is unset.
                    if (item is WorkOrderComplementaryTaskDto complementaryTask)
                    {
                        if (!complementaryTask.Realized.HasValue)
                        {
                            // Initial complementary tasks are open when the order needs no
                            // authorization or already has one; the others only once every regular
                            // task has a realization date and every initial complementary task has
                            // been realized.
                            if ((complementaryTask.Initial && (!_workOrder.WithAuthorization || (_workOrder.WithAuthorization && _workOrder.Authorization.HasValue)))
                                || (!complementaryTask.Initial && _workOrder.Tasks.Count(x => x.RealizationDate.HasValue) == _workOrder.Tasks.Count && _workOrder.ComplementaryTasks.Where(x => x.Initial).Count(x => x.Realized.HasValue) == _workOrder.ComplementaryTasks.Count(x => x.Initial)))
                            {
                                var config = new ActionSheetConfig()
                                {
                                    Title = complementaryTask.Task.Description,
                                    Cancel = new ActionSheetOption(AppResources.Cancel)
                                };

                                config.Add(AppResources.Done, async () =>
                                {
                                    // When a signature is required, the signature screen is
                                    // awaited first; feedback is then sent only if an attachment
                                    // is present, otherwise the action ends here.
                                    if (complementaryTask.SignatureRequired)
                                    {
                                        await _navigationService.Navigate<WorkOrderComplementaryTaskSignatureViewModel, WorkOrderComplementaryTaskFeedbackDto, WorkOrderComplementaryTaskDto>(new WorkOrderComplementaryTaskFeedbackDto { WorkOrder = _workOrder, ComplementaryTask = complementaryTask });
                                    }

                                    if (complementaryTask.SignatureRequired && (!complementaryTask.SignatureRequired || complementaryTask.Attachment == null))
                                        return;

                                    await FeedbackComplementaryTask(complementaryTask, true);
                                }, null);
                                // Not done sends the feedback directly with realized set to false,
                                // with no signature step.
                                config.Add(AppResources.NotDone, async () => await FeedbackComplementaryTask(complementaryTask, false), null);

                                UserDialogs.Instance.ActionSheet(config);
                            }
                        }
                    }
                    else if (item is WorkOrderTaskDto task)
                    {
                        // Regular tasks cannot be opened or selected until every initial
                        // complementary task is realized, nor once the order is closed.
                        if (_workOrder.ComplementaryTasks.Where(x=> x.Initial).Count(x=> x.Realized.HasValue) != _workOrder.ComplementaryTasks.Count(x=> x.Initial)
                            || _workOrder.CloseDate.HasValue)
                        {
                            return;
                        }

                        // Rows with a Task open feedback or toggle selection; rows without one are
                        // handled by the add-task branch at the end.
                        if (task.Task != null)
                        {
                            if (!Selecting)
                            {
                                WorkOrderTaskDto detailTask = null;

                                // The loading dialog is shown for the fetch only; any exception is
                                // swallowed, which leaves detailTask null and leads to the error
                                // toast below.
                                using (var progress = UserDialogs.Instance.Loading(AppResources.Loading, null, null, true))                        
                                {
                                    try
                                    {
                                        detailTask = await _workOrderTaskService.GetById(task.Id, true);
                                    }
                                    catch (Exception) { }

                                }

                                if (detailTask != null)
                                {
                                    // Android goes to a root screen that also receives the user;
                                    // other platforms go straight to the details screen. Both get
                                    // a reduced order holding only Id, Internal and Supplier.
                                    if (DeviceInfo.Platform == DevicePlatform.Android)
                                    {
                                        WorkOrderTaskDataDto taskData = new WorkOrderTaskDataDto
                                        {
                                            WorkOrderTaskFeedback = new WorkOrderTaskFeedbackDto
                                            {
                                                Tasks = new List<WorkOrderTaskDto> { detailTask },
                                                WorkOrder = new WorkOrderDto { Id = _workOrder.Id, Internal = _workOrder.Internal, Supplier = _workOrder.Supplier }
                                            },
                                            User = _user
                                        };

                                        await _navigationService.Navigate<WorkOrderTaskFeedbackRootViewModel, WorkOrderTaskDataDto>(taskData);
                                    }
                                    else
                                    {
                                        await _navigationService.Navigate<WorkOrderTaskFeedbackDetailsViewModel, WorkOrderTaskFeedbackDto>(new WorkOrderTaskFeedbackDto
                                        {
                                            Tasks = new List<WorkOrderTaskDto> { detailTask },
                                            WorkOrder = new WorkOrderDto { Id = _workOrder.Id, Internal = _workOrder.Internal, Supplier = _workOrder.Supplier }
                                        });
                                    }
                                }
                                else
                                {
                                    UserDialogs.Instance.Toast(new ToastConfig(AppResources.RetrieveDataError)
                                        .SetDuration(3000)
                                        .SetBackgroundColor(Color.Orange));
                                }
                            }
                            else
                            {
                                // While selecting, a tap toggles the task in or out of
                                // SelectedItems, but only when the order needs no authorization or
                                // has one.
                                if (!_workOrder.WithAuthorization || (_workOrder.WithAuthorization && _workOrder.Authorization.HasValue))
                                {
                                    if (!SelectedItems.Contains(task))
                                    {
                                        task.CurrentlySelected = true;
                                        SelectedItems.Add(task);
                                    }
                                    else
                                    {
                                        task.CurrentlySelected = false;
                                        SelectedItems.Remove(task);
                                    }

                                    if (DeviceInfo.Platform == DevicePlatform.Android)
                                    {
                                        // Reassigning the term rebuilds Items so the Android list
                                        // redraws the changed selection mark.
                                        SearchTerm = _searchTerm;
                                    }
                                }
                            }
                        }
                        else if (!_workOrder.EndDate.HasValue && _user.CanCreate(OptionMenu.WorkOrderTask))
                        {
                            await _navigationService.Navigate<WorkOrderAddTaskViewModel, WorkOrderAddTaskDto, WorkOrderTaskDto>(new WorkOrderAddTaskDto { Task = task, WorkOrder = _workOrder });
                            // The reload runs whatever the add screen returned.
                            LoadWorkOrder.Execute();
                        }
                    }
                }); 
            }
        }

        /// <summary>
        /// A long press on a regular task toggles selection mode under the same authorization and
        /// initial-complementary-task rules as a tap.
        /// </summary>
        public IMvxAsyncCommand<IWorkOrderTaskListItem> EnterSelectMultipleCommand
        {
            get
            {
                return new MvxAsyncCommand<IWorkOrderTaskListItem>(async (IWorkOrderTaskListItem item) =>
                {
                    if (IsBusy) { return; }

                    if (item is WorkOrderTaskDto)
                    {
                        if (!_workOrder.WithAuthorization || (_workOrder.WithAuthorization && _workOrder.Authorization.HasValue))
                        {
                            if (_workOrder.ComplementaryTasks.Where(x => x.Initial).Count(x => x.Realized.HasValue) == _workOrder.ComplementaryTasks.Count(x => x.Initial))
                            {
                                // Entering the mode keeps SelectedItems as they are, while leaving
                                // it clears them through the Selecting setter.
                                Selecting = !Selecting;

                                if (Selecting)
                                {
                                    var task = item as WorkOrderTaskDto;

                                    // Tasks are matched by Id here, so a task already selected
                                    // under another instance with the same Id is removed instead
                                    // of added twice.
                                    if (SelectedItems.FirstOrDefault(w => w.Id == task.Id) == null)
                                    {
                                        SelectedItems.Add(task);
                                        task.CurrentlySelected = true;
                                    }
                                    else
                                    {
                                        task.CurrentlySelected = false;
                                        SelectedItems.Remove(task);
                                    }

                                    SearchTerm = _searchTerm;
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Realized is written on the local object before the service call, so the row shows the
        /// new state even if the call fails; on success the order is reloaded.
        /// </summary>
        private async Task FeedbackComplementaryTask(WorkOrderComplementaryTaskDto task, bool realized)
        {
            task.Realized = realized;

            await ResponseBuilder.ExecuteAsync(async () =>
            {
                await _workOrderService.FeedbackComplementaryTask(task, _workOrder.Id);
                // The reload starts inside the wrapped call, after the feedback has been awaited.
                LoadWorkOrder.Execute();
                return true;
            }, true);
        }

        public IMvxAsyncCommand EditWorkOrderCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (IsBusy) { return;}

                    // Users without edit rights on work orders get no response; after an edit, the
                    // order is reloaded only if the edit screen returns a result.
                    if (_user.CanEdit(OptionMenu.WorkOrder))
                    {
                        if (await _navigationService.Navigate<WorkOrderEditViewModel, WorkOrderDto, WorkOrderDto>(_workOrder) != null)
                        {
                            LoadWorkOrder.Execute();
                        }
                    }
                });
            }
        }

        public IMvxAsyncCommand<WorkOrderTaskDto> DeleteSwipedItemCommand
        {
            get
            {
                // Swipe deletion passes the task straight to Delete, which applies the permission
                // check and platform rules.
                return new MvxAsyncCommand<WorkOrderTaskDto>(async (WorkOrderTaskDto task) =>
                {
                    await Delete(task);
                });
            }
        }

        public IMvxAsyncCommand MultipleFeedback
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (IsBusy) { return; }

                    // Feedback runs on the current selection; with nothing selected a toast is
                    // shown instead.
                    if (SelectedItems.Count > 0)
                    {
                        var taskList = new List<WorkOrderTaskDto>();

                        // A single selection is fetched again with full detail; several selections
                        // are sent as clones of the list rows without fetching. For example, 3
                        // selected rows give 3 clones.
                        if (SelectedItems.Count == 1)
                        {
                            WorkOrderTaskDto detailTask = await ResponseBuilder.ExecuteAsync(async () =>
                            {
                                return await _workOrderTaskService.GetById(SelectedItems[0].Id, true);
                            });

                            taskList.Add(detailTask);
                        }
                        else
                        {
                            // Each selected task is cloned, so changes made on the feedback screen
                            // do not reach the rows in this list.
                            taskList = SelectedItems.ToList().Select(x => x.Clone() as WorkOrderTaskDto).ToList();
                        }

                        if (DeviceInfo.Platform == DevicePlatform.Android)
                        {
                            var taskData = new WorkOrderTaskDataDto
                            {
                                WorkOrderTaskFeedback = new WorkOrderTaskFeedbackDto
                                {
                                    Tasks = taskList,
                                    WorkOrder = new WorkOrderDto { Id = _workOrder.Id, Internal = _workOrder.Internal, Supplier = _workOrder.Supplier }
                                },
                                User = _user
                            };

                            await _navigationService.Navigate<WorkOrderTaskFeedbackRootViewModel, WorkOrderTaskDataDto>(taskData);
                        }
                        else
                        {
                            await _navigationService.Navigate<WorkOrderTaskFeedbackDetailsViewModel, WorkOrderTaskFeedbackDto>(new WorkOrderTaskFeedbackDto
                            {
                                Tasks = taskList,
                                WorkOrder = new WorkOrderDto { Id = _workOrder.Id, Internal = _workOrder.Internal, Supplier = _workOrder.Supplier }
                            });
                        }

                        taskList = null;
                    }
                    else
                    {
                        UserDialogs.Instance.Toast(new ToastConfig(AppResources.NoTasksSelectedForFeedback)
                                .SetDuration(3000)
                                .SetBackgroundColor(Color.Orange));
                    }
                });
            }
        }

        private async Task Delete(WorkOrderTaskDto task)
        {
            // Without delete rights the user only sees a toast and nothing is removed.
            if (_canDeleteTask)
            {
                var deleted = true;

                // Only iOS asks for confirmation here; on other platforms deletion goes ahead
                // without a prompt.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    deleted = await UserDialogs.Instance.ConfirmAsync(AppResources.DeleteMessage, AppResources.DeleteTitle, AppResources.DeleteYes, AppResources.DeleteNo);
                }

                if (deleted)
                {
                    // On iOS the row is removed from the local list and kept in _deletedItems for
                    // UndoCommand; on other platforms the local list is not touched here.
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        if (_deletedItems == null)
                        {
                            _deletedItems = new List<WorkOrderTaskDto>();
                        }

                        _deletedItems.Add(task);

                        _allItems.Remove(task);
                        SearchTerm = _searchTerm;
                    }


                    // The server removal runs on every platform once deletion is confirmed.
                    await ResponseBuilder.ExecuteAsync(async () =>
                    {
                        await _workOrderService.RemoveWorkOrderTask(task, _workOrder.Id);
                        return true;
                    }, true);
                }
            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NotHavePermission)
                    .SetDuration(3000)
                    .SetBackgroundColor(Color.Orange));
            }

            // The list is refreshed on every path, including when permission is refused.
            SearchTerm = _searchTerm;            
        }

        public IMvxCommand<int> UndoCommand
        {
            get
            {
                // The id is looked up in _deletedItems; an id not found there makes the command do
                // nothing.
                return new MvxCommand<int>((int id)=>
                {
                    WorkOrderTaskDto task = _deletedItems.FirstOrDefault(x => x.Id == id);

                    if (task != null)
                    {
                        _deletedItems.Remove(task);
                        _allItems.Add(task);

                        // The list is rebuilt from _workOrder.Tasks as last loaded, leaving out
                        // tasks still in _deletedItems, so the Add above is overwritten. For one enterprise value the
                        // final OrderBy on Order replaces the earlier TaskType and WorkRequest
                        // sorts instead of refining them.
                        var tasks = ( _user.Enterprise.ToLower() == "dalvovel" 
                            ? _workOrder.Tasks.Where(x => !_deletedItems.Any(d => d.Id == x.Id)).OrderBy(x => x.TaskType).ThenBy(x => x.WorkRequest?.Number).OrderBy(x => x.Order).Select(x => { return (IWorkOrderTaskListItem)x; }).ToList() 
                            : _workOrder.Tasks.Where(x => !_deletedItems.Any(d => d.Id == x.Id)).OrderBy(x => x.Order).Select(x => { return (IWorkOrderTaskListItem)x; }).ToList());

                        // Complementary tasks are placed around the rebuilt regular tasks in the
                        // same way as LoadWorkOrder does.
                        if (_workOrder.ComplementaryTasks != null && _workOrder.ComplementaryTasks.Count > 0)
                        {
                            tasks.InsertRange(0, _workOrder.ComplementaryTasks.Where(x => x.Initial));
                            tasks.AddRange(_workOrder.ComplementaryTasks.Where(x => !x.Initial));
                        }
                        
                        _allItems = tasks;

                        SearchTerm = _searchTerm;
                    }
                });
            }
        }

        /// <summary>
        /// Removes a row locally and records it for undo, with no server call; the returned flag
        /// tells the caller whether removal was allowed.
        /// </summary>
        public bool RemoveItemCommand(IWorkOrderTaskListItem task)
        {
            if (_canDeleteTask)
            {
                if (_deletedItems == null)
                {
                    _deletedItems = new List<WorkOrderTaskDto>();
                }

                _deletedItems.Add(task as WorkOrderTaskDto);

                _allItems.Remove(task);
            }
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NotHavePermission)
                    .SetDuration(3000)
                    .SetBackgroundColor(Color.Orange));
            }

            SearchTerm = _searchTerm;

            // Returns the permission flag, so false means the row was kept and the toast was
            // shown.
            return _canDeleteTask;
        }

        public IMvxAsyncCommand<int> RemoveItemCommand_iOS
        {
            get
            {
                // The index refers to the visible, possibly filtered Items list; for example, with
                // a search active, index 0 is the first matching row and not the first task of the
                // order.
                return new MvxAsyncCommand<int>(async (int index) =>
                {
                    await Delete(Items[index] as WorkOrderTaskDto);
                });
            }
        }

        public IMvxAsyncCommand AddTaskCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (IsBusy) { return; }

                    // Opens the add screen for a brand-new task with no template, and reloads only
                    // if a task comes back.
                    if (await _navigationService.Navigate<WorkOrderAddTaskViewModel, WorkOrderAddTaskDto, WorkOrderTaskDto>(new WorkOrderAddTaskDto { Task = null, WorkOrder = _workOrder, NewTask = true }) != null)
                    {
                        LoadWorkOrder.Execute();
                    }
                });
            }
        }

        public IMvxAsyncCommand<IWorkOrderTaskListItem> AddTaskFromWorkRequestCommand
        {
            get
            {
                return new MvxAsyncCommand<IWorkOrderTaskListItem>(async (IWorkOrderTaskListItem item) =>
                {
                    var task = item as WorkOrderTaskDto;

                    // The row is passed as a template only when it has a work request; otherwise
                    // the add screen gets no task, as with a new blank one.
                    if (await _navigationService.Navigate<WorkOrderAddTaskViewModel, WorkOrderAddTaskDto, WorkOrderTaskDto>(new WorkOrderAddTaskDto { Task = task.WorkRequest != null ? task : null, WorkOrder = _workOrder, NewTask = true }) != null)
                    {
                        LoadWorkOrder.Execute();
                    }
                });
            }
        }

        /// <summary>
        /// Each read builds a one-entry list of row actions whose title uses the current
        /// Labels.Task, so it shows the default label text until Prepare's load has finished.
        /// </summary>
        public List<IUICommand> AddTaskFromWorkRequestCommand_iOS
        {
            get
            {
                return new List<IUICommand> { new MvxUICommand<int>(async (index) =>
                        {
                            // The index is resolved against the visible Items list and the call is
                            // passed on to AddTaskFromWorkRequestCommand.
                            await AddTaskFromWorkRequestCommand.ExecuteAsync(Items[index]);
                        }, null, string.Format(AppResources.AddSomething, Labels.Task)) };
            }
        }
    }
}
