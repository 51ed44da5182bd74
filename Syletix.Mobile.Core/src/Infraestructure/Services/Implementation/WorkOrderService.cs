/*
 * Keeps a device's local store of work orders in step with a remote service, along with their
 * tasks, complementary tasks, task resources, time entries, answers and attachments, and serves
 * the screen-level reads and edits on that store. Synchronize posts pending local work orders and
 * removes the rows the server accepted. It then clears synchronized data and re-inserts the
 * downloaded list, holding back items whose post failed. It also re-raises running-task
 * notifications and announces new work orders. Edit methods write through the repositories and
 * then give the parent work order a child-changed state. A running-task notification's id is built
 * from its task id, both in NotifyRunningTask and in the cancel call in FeedbackTasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Shiny.Notifications;
using Xamarin.Essentials;
using SyleBex.Repository;
using SyleBex.Services;
using SyleBex.Support;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    /// <summary>
    /// Work order service built on BaseService; each public operation except GetById,
    /// GetWorkOrderIdByAssetId and HasRunningTasks runs its body through ExecuteService with a mode
    /// that names it as a synchronization, query or command.
    /// </summary>
    public class WorkOrderService : BaseService, IWorkOrderService
    {
        private readonly IUserService _userService;
        private readonly IWorkOrderTaskService _workOrderTaskService;
        private readonly IWorkOrderRepository _workOrderRepository;
        private readonly IWorkOrderTaskRepository _workOrderTaskRepository;
        private readonly IWorkOrderComplementaryTaskRepository _workOrderComplementaryTaskRepository;
        private readonly IWorkOrderTaskSpecialtyRepository _workOrderTaskSpecialtyRepository;
        private readonly IWorkOrderTaskStaffRepository _workOrderTaskStaffRepository;
        private readonly IWorkOrderTaskSupplyRepository _workOrderTaskSupplyRepository;
        private readonly IWorkOrderTaskTimeHistoryRepository _workOrderTaskTimeHistoryRepository;
        private readonly IWorkOrderTaskAnswerRepository _workOrderTaskAnswerRepository;
        private readonly IAttachmentRepository _attachmentRepository;
        private readonly INotificationService _notificationService;
        private readonly INotifiedRepository _notifiedRepository;

        /// <summary>
        /// Assigns each injected dependency to its field without checks, so a null argument only
        /// shows up as a NullReferenceException when a method first uses that dependency.
        /// </summary>
        public WorkOrderService(IWorkOrderRepository workOrderRepository,
            IWorkOrderTaskRepository workOrderTaskRepository,
            IWorkOrderComplementaryTaskRepository workOrderComplementaryTaskRepository,
            IWorkOrderTaskSpecialtyRepository workOrderTaskSpecialtyRepository,
            IWorkOrderTaskStaffRepository workOrderTaskStaffRepository,
            IWorkOrderTaskSupplyRepository workOrderTaskSupplyRepository,
            IWorkOrderTaskTimeHistoryRepository workOrderTaskTimeHistoryRepository,
            IWorkOrderTaskAnswerRepository workOrderTaskAnswerRepository,
            IUserService userService,
            IAttachmentRepository attachmentRepository,
            IWorkOrderTaskService workOrderTaskService, 
            INotificationService notificationService,
            INotifiedRepository notifiedRepository)
        {
            _workOrderRepository = workOrderRepository;
            _workOrderTaskRepository = workOrderTaskRepository;
            _workOrderComplementaryTaskRepository = workOrderComplementaryTaskRepository;
            _workOrderTaskSpecialtyRepository = workOrderTaskSpecialtyRepository;
            _workOrderTaskStaffRepository = workOrderTaskStaffRepository;
            _workOrderTaskSupplyRepository = workOrderTaskSupplyRepository;
            _workOrderTaskTimeHistoryRepository = workOrderTaskTimeHistoryRepository;
            _workOrderTaskAnswerRepository = workOrderTaskAnswerRepository;
            _userService = userService;
            _attachmentRepository = attachmentRepository;
            _workOrderTaskService = workOrderTaskService;
            _notificationService = notificationService;
            _notifiedRepository = notifiedRepository;
        }

        /// <summary>
        /// Runs the whole upload, cleanup and download cycle as one ExecuteService body, and raises
        /// a BusinessException only after all local writes are done, so downloaded data is stored
        /// even when part of the post was rejected.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                // The timeout is raised to five minutes because one call may post every pending
                // work order with its attachments and then download the full list.
                IWorkOrderRestService client = BuildRestClientService<IWorkOrderRestService>(overwriteTimeout: TimeSpan.FromMinutes(5));

                // Attachments are read by two entity types. Those of type WorkOrder are matched to
                // tasks by task id below, and those of type WorkOrderComplementaryTask are matched
                // to complementary tasks by their id.
                var unsynchronizedAttachments = await _attachmentRepository.GetAllUnsynchronizedByEntityType((int)FormType.WorkOrder);
                var unsynchronizedComplementaryTasksAttachments = await _attachmentRepository.GetAllUnsynchronizedByEntityType((int)FormType.WorkOrderComplementaryTask);
                var domainList = await _workOrderRepository.GetAllUnsynchronized();
                var tasksDomainList = await _workOrderTaskRepository.GetAllUnsynchronized();
                var specialtiesDomainList = await _workOrderTaskSpecialtyRepository.GetAll();
                var staffsDomainList = await _workOrderTaskStaffRepository.GetAll();
                var suppliesDomainList = await _workOrderTaskSupplyRepository.GetAll();
                // Time entries still running are left out of the post, and they also survive the
                // cleanup further down.
                var timeHistoryDomainList = await _workOrderTaskTimeHistoryRepository.GetAllNotRunning();
                var answersDomainList = await _workOrderTaskAnswerRepository.GetAll();
                // Only complementary tasks with a Realized value are sent; unrealized ones stay
                // local.
                var complementaryTasksDomainList = (await _workOrderComplementaryTaskRepository.GetAllUnsynchronized()).Where(x => x.Realized.HasValue);

                IList<WorkOrderPostDto> postedWorkOrder = new List<WorkOrderPostDto>();

                // Builds one post DTO for each unsynchronized work order. Its unsynchronized tasks
                // each carry the resources, time entries, answers and attachments whose task id
                // matches, and its realized complementary tasks each carry at most one attachment,
                // the first whose EntityId matches. A work order with no pending tasks is still
                // posted, with an empty task list.
                domainList.ForEach(workOrder => postedWorkOrder.Add(workOrder.MapToPostDto(tasksDomainList.Where(t => t.WorkOrderId == workOrder.Id).Select(t =>
                    t.MapToPostDto(suppliesDomainList.Where(s => s.WorkOrderTaskId == t.Id),
                        staffsDomainList.Where(s => s.WorkOrderTaskId == t.Id),
                        specialtiesDomainList.Where(s => s.WorkOrderTaskId == t.Id),
                        timeHistoryDomainList.Where(h => h.WorkOrderTaskId == t.Id),
                        answersDomainList.Where(a => a.WorkOrderTaskId == t.Id),
                        unsynchronizedAttachments.Where(a => a.EntityId == t.Id))),
                    complementaryTasksDomainList
                        .Where(c => c.WorkOrderId == workOrder.Id)
                        .Select(c => c.MapToPostDto(unsynchronizedComplementaryTasksAttachments.Where(s => s.EntityId == c.Id).FirstOrDefault())))));

                // These stay null when nothing is posted, which is why every later use checks for
                // null first.
                IEnumerable<MessageResultDto> postedWorkOrderErrors = null;
                IEnumerable<MessageResultDto> postedTaskErrors = null;
                
                // A non-null currentlySyncing marks a sync for one work order whose tasks and
                // attachments are listed in it, in the tree shape FeedbackTasks builds.
                var fromUI = currentlySyncing != null;
                
                IList<WorkOrderGetDto> workOrders;
                
                // With nothing pending, the branch below only downloads.
                if (postedWorkOrder.Count > 0)
                {
                    // Save runs before GetAll, so the downloaded list is read after the server has
                    // received this post.
                    IList<MessageResultDto> postResult = await client.Save(await GetToken(), postedWorkOrder);
                    workOrders = await client.GetAll(await GetToken());
                    
                    // Pegando errors para não remover.
                    postedWorkOrderErrors = postResult.Where(x => !x.Success || !x.ChildSuccess);
                    // Task errors are flattened from every work order result, including results
                    // whose own Success is true.
                    postedTaskErrors = postResult.SelectMany(c => c.Children1).Where(c => !c.Success);
                    
                    // Failed work order results are only visited in a UI-started sync, so the work
                    // order being synced can be handled even when its post failed.
                    foreach (var result in postResult.Where(w => w.Success || fromUI == true))
                    {
                        // A work order is removed locally either when it and its children
                        // succeeded, or when this sync was started for it from the UI. Example:
                        // currentlySyncing.Id 7 and a failed result with Id "7" is still removed;
                        // because 7 is then kept out of workOrdersWithError, the server copy of 7
                        // is inserted again below. int.Parse throws FormatException on a
                        // non-numeric id.
                        if((result.Success && result.ChildSuccess) || (fromUI && int.Parse(result.Id) == currentlySyncing.Id))
                        {
                            // Remover work orders que sincronizaram.
                            await _workOrderRepository.Remove(int.Parse(result.Id));
                            // Tasks and complementary tasks are removed by work order id together
                            // with the work order itself, so no orphan children are left behind.
                            await _workOrderTaskRepository.RemoveByWorkOrderId(int.Parse(result.Id));
                            await _workOrderComplementaryTaskRepository.RemoveByWorkOrderId(int.Parse(result.Id));

                            // Attachments of type WorkOrder are keyed by task id, so each task id
                            // returned in Children1 clears that task's attachments.
                            foreach (var r in result.Children1)
                            {
                                await _attachmentRepository.RemoveAllByEntityId((int)FormType.WorkOrder, int.Parse(r.Id));
                            }
                        }
                
                        // Runs whether or not the whole work order succeeded. Each accepted task
                        // is removed on its own, and its accepted attachments are removed by
                        // attachment id, while rejected ones stay for the next post.
                        foreach (var taskResult in result.Children1.Where(w => w.Success))
                        {
                            await _workOrderTaskRepository.Remove(int.Parse(taskResult.Id));
                    
                            foreach (var f in taskResult.Children1.Where(w => w.Success))
                            {
                                await _attachmentRepository.RemoveByAttachmentId(int.Parse(f.Id));
                            }
                        }
                
                        // Children2 carries the results for complementary tasks, and only the
                        // accepted ones are removed.
                        foreach (var c in result.Children2.Where(w => w.Success))
                        {
                            await _workOrderComplementaryTaskRepository.Remove(int.Parse(c.Id));
                        }
                    }
                }
                else
                {
                	// No pending changes, so the server list is simply fetched.
                	var token = await GetToken();
                    workOrders = await client.GetAll(token);
                }

                // Não remover os que tiveram erro no envio.
                IEnumerable<int> doNotRemoveWorkOrderTaskId = postedWorkOrder.SelectMany(o => o.Tasks).Where(t => postedTaskErrors != null && postedTaskErrors.Any(e => int.Parse(e.Id) == t.Id) && (!fromUI || (fromUI && !currentlySyncing.Children1.Any(c => c.Id == t.Id)))).Select(t => t.Id);
                // Work orders with a failed post are listed so they are not inserted again from
                // the server while their unsent local copy, left in place by the loop above, is
                // still there. The task-level list above does the same for tasks and their child
                // rows. Example: posts for 5 and 7 both fail and the UI sync is for 7, which gives
                // {5}. Both lists are deferred LINQ queries and are re-evaluated on each use.
                IEnumerable<int> workOrdersWithError = postedWorkOrder.Where(w => postedWorkOrderErrors != null && postedWorkOrderErrors.Any(e => int.Parse(e.Id) == w.Id && (!fromUI || (fromUI && !(currentlySyncing.Id == w.Id))))).Select(w => w.Id);

                // Apagar todos os já sincronizados
                await _workOrderRepository.RemoveAllSynchronized();
                // Child tables are cleared except for rows of tasks whose post failed, which are
                // kept until a later post.
                await _workOrderTaskRepository.RemoveAllSynchronized();
                await _workOrderTaskSpecialtyRepository.RemoveAll(doNotRemoveWorkOrderTaskId);
                await _workOrderTaskStaffRepository.RemoveAll(doNotRemoveWorkOrderTaskId);
                await _workOrderTaskSupplyRepository.RemoveAll(doNotRemoveWorkOrderTaskId);
                await _workOrderComplementaryTaskRepository.RemoveAllSynchronized();
                // Running time entries are not removed here, so GetAllRunning below still finds
                // them.
                await _workOrderTaskTimeHistoryRepository.RemoveAllNotRunning(doNotRemoveWorkOrderTaskId);
                await _workOrderTaskAnswerRepository.RemoveAll(doNotRemoveWorkOrderTaskId);

                // Apagar todos os já sincronizados por tipo
                await _attachmentRepository.RemoveAllSynchronizedByEntityType((int)FormType.WorkOrder);

                // Gravar todos os novos remotos.
                await _workOrderRepository.InsertList(workOrders.Where(w => !workOrdersWithError.Any(e => e == w.Id)).Select(w => w.MapToDomain()));
                // Complementary tasks are filtered by their work order's error state, while tasks
                // below are filtered by their own task id.
                await _workOrderComplementaryTaskRepository.InsertList(workOrders.SelectMany(w => w.ComplementaryTasks).Where(c => !workOrdersWithError.Any(e => e == c.WorkOrderId)).Select(x => x.MapToDomain()));
                await _workOrderTaskRepository.InsertList(workOrders.SelectMany(w => w.Tasks).Where(t => !doNotRemoveWorkOrderTaskId.Any(d => d == t.Id)).Select(x => x.MapToDomain()));
                await _workOrderTaskTimeHistoryRepository.InsertList(workOrders.SelectMany(w => w.Tasks).Where(t => !doNotRemoveWorkOrderTaskId.Any(d => d == t.Id)).SelectMany(x => x.TimeHistory).Select(x => x.MapToDomain()));
                await _workOrderTaskAnswerRepository.InsertList(workOrders.SelectMany(w => w.Tasks).Where(t => !doNotRemoveWorkOrderTaskId.Any(d => d == t.Id)).SelectMany(x => x.Answers).Select(x => x.MapToDomain()));
                // Resources are split by their Resource code: 1 goes to specialties, 2 to staff,
                // and 3 or 4 to supplies; any other code is not stored.
                IEnumerable<WorkOrderTaskResourceGetDto> resources = workOrders.SelectMany(w => w.Tasks).Where(t => !doNotRemoveWorkOrderTaskId.Any(d => d == t.Id)).SelectMany(x => x.Resources);
                await _workOrderTaskSpecialtyRepository.InsertList(resources.Where(r => r.Resource == 1).Select(WorkOrderTaskSpecialtyMapping.MapToDomain));
                await _workOrderTaskStaffRepository.InsertList(resources.Where(r => r.Resource == 2).Select(WorkOrderTaskStaffMapping.MapToDomain));
                await _workOrderTaskSupplyRepository.InsertList(resources.Where(r => r.Resource == 3 || r.Resource == 4).Select(WorkOrderTaskSupplyMapping.MapToDomain));
                // Tasks with a null Attachments list are skipped here. Attachments are taken from
                // every downloaded task, including tasks held back by the error list.
                IEnumerable<Domain.Attachment> taskAttachments = workOrders.SelectMany(w => w.Tasks).Where(t => t.Attachments != null).SelectMany(x => x.Attachments).Select(a => a.MapToDomain());
                await _attachmentRepository.InsertList(taskAttachments);

                // After the refresh, each running time entry gets its notification again from the
                // stored task and work order data.
                var lastTimeHistoryChecked = await _workOrderTaskTimeHistoryRepository.GetAllRunning();
                
                foreach (var t in lastTimeHistoryChecked)
                {
                    var taskDomain = await _workOrderTaskRepository.GetById(t.WorkOrderTaskId);
                    var workOrderDomain = await _workOrderRepository.GetById(taskDomain.WorkOrderId);
                    
                    // Only the fields that NotifyRunningTask reads are filled.
                    var workOrderTask = new WorkOrderTaskDto()
                    {
                        Id = taskDomain.Id,
                        Asset = new AssetDto()
                        {
                            Description = taskDomain.Asset
                        },
                        Part = new EntityDto()
                        {
                            Description = taskDomain.Part,
                        },
                        Task = new TaskDto()
                        {
                            Description = taskDomain.Task,
                        }
                    };
                    
                    await NotifyRunningTask(workOrderDomain, workOrderTask);
                }

                // The stored marker is the highest work order id already announced.
                var lastNotified = await _notifiedRepository.GetLastNotifiedEntityId(typeof(WorkOrder));
                // Deferred query: work orders above the marker, oldest first by creation date.
                var workOrdersToNotify = workOrders.Where(x => x.Id > lastNotified).OrderBy(x => x.CreatedDate);
                
                // Nothing is sent while the marker is not positive, but the marker is still stored
                // below, so a first sync only sets a baseline. Example: marker 0 and downloaded
                // ids 10 and 11 send nothing and store 11; a later sync that brings 12 sends one
                // notification.
                if(lastNotified > 0)
                {
                    foreach(var wo in workOrdersToNotify)
                    {
                        // The message is the work order number with an Internal or External label.
                        // The payload category NEW_WORK_ORDER plus id and number lets a tap
                        // handler find the work order.
                        await _notificationService.Send(new Shiny.Notifications.Notification()
                        {
                            Title = AppResources.NewWorkOrder,
                            Message = $"#{wo.Number} - {(wo.Internal ? AppResources.Internal : AppResources.External)}",
                            Payload = new Dictionary<string, string>()
                            {
                                { "category", "NEW_WORK_ORDER" },
                                { "id", $"{wo.Id}" },
                                { "number", $"{wo.Number}" }
                            }
                        });
                    }
                }
                
                // The new marker is the highest id among those above the old one, keyed by the
                // type's full name.
                if(workOrdersToNotify?.Count() > 0)
                {
                    await _notifiedRepository.Insert(new Notified()
                    {
                        Entity = typeof(WorkOrder).ToString(),
                        EntityId = workOrdersToNotify.Max(x => x.Id)
                    });
                }
                
                // Only results whose own Success is false raise the work order error, and the
                // first such message is used. Results that failed only in their children are
                // reported through the task errors below.
                if(postedWorkOrderErrors?.Count(c => !c.Success) > 0)
                {
                    throw new BusinessException(postedWorkOrderErrors.First(e => !e.Success).Message);
                }
                // Any rejected task raises the first task error message.
                if (postedTaskErrors?.Count() > 0)
                {
                    throw new BusinessException(postedTaskErrors.First().Message);
                }
                
                // Reached only when every post result was accepted or nothing was posted.
                return true;
            }, ServiceExecutionMode.Synchronization, forceSync, null);
        }

        /// <summary>
        /// Builds list items from local data, newest first, filtered by the saved work order filter
        /// preference.
        /// </summary>
        public async Task<List<WorkOrderListItem>> GetList()
        {
            return await ExecuteService(async () =>
            {
                var workOrders = await _workOrderRepository.GetAll();
                var user = await _userService.Get();
                
                user.GetMobileOption(OptionMobile.ShowFinalizedTasks);
                user.GetMobileOption(OptionMobile.ShowOnlyAssignedTasks);

                // Tasks, complementary tasks and time history are loaded once and then matched per
                // work order. The full time history is passed to each item.
                var tasks = await _workOrderTaskRepository.GetAll();
                var complementaryTasks = await _workOrderComplementaryTaskRepository.GetAll();
                var timeHistory = await _workOrderTaskTimeHistoryRepository.GetAll();

                return workOrders
                    .OrderByDescending(o => o.CreatedDate)
                    .Select(s => s.MapToListItem(
                        tasks.Where(x => x.WorkOrderId == s.Id).ToList(),
                        complementaryTasks.Where(x => x.WorkOrderId == s.Id).ToList(),
                        user.MobileOptions,
                        timeHistory))
                    .Where(i =>
                    {
                        // Read with a default of ALL, inside the filter, so it is read once per
                        // item.
                        var delFilter = Preferences.Get("workOrderFilter", "ALL");

                        if (delFilter == "ALL")
                        {
                            return true;
                        }

                        // Delayed means at least one task planned for a day before today. Only
                        // dates are compared, so the time of day is ignored.
                        if (delFilter == "DELAYED")
                        {
                            // Tasks with no planned date are not counted.
                            return i.Tasks.Count(t => t.PlannedDate.HasValue && t.PlannedDate.Value.Date < DateTime.Today) > 0;
                        }
                        
                        // Any value other than ALL or DELAYED keeps work orders with a task
                        // planned for today.
                        return i.Tasks.Count(t => t.PlannedDate.HasValue && t.PlannedDate.Value.Date == DateTime.Today) > 0;
                    })
                    .ToList();
            }, ServiceExecutionMode.Query);
        }

        /// <summary>
        /// Builds the detail DTO from local data without going through ExecuteService. With
        /// ConfigureAwait(false), the rest of the method may run off the caller's context.
        /// </summary>
        public async Task<WorkOrderDto> GetById(int id, bool fullyLoadTasks = false)
        {
            var user = await _userService.Get().ConfigureAwait(false);
            var showFinalizedTasks = user.GetMobileOption(OptionMobile.ShowFinalizedTasks);
            
            var complementaryTasksSignatures = await _attachmentRepository.GetAllByEntityType((int)FormType.WorkOrderComplementaryTask);
            // Finalized complementary tasks are included when the option is missing, empty or
            // "true". bool.Parse throws FormatException for any other text.
            var complementaryTasksResult = await _workOrderComplementaryTaskRepository.GetByWorkOrderId(id, showFinalizedTasks == null || string.IsNullOrEmpty(showFinalizedTasks.Value) || bool.Parse(showFinalizedTasks.Value));
            // Each complementary task is paired with the first signature attachment whose EntityId
            // is its id, or null.
            var complementaryTasks = complementaryTasksResult.Select(x => x.MapToDto(complementaryTasksSignatures.FirstOrDefault(s => s.EntityId == x.Id))).ToList();
            
            var workOrderDomain = await _workOrderRepository.GetById(id);
            
            // Task loading goes through the task service, which gets the fullyLoadTasks flag
            // passed through.
            var tasks = await _workOrderTaskService.GetByWorkOrderId(id, fullyLoadTasks);
            
            return workOrderDomain.MapToDto(tasks, complementaryTasks);
        }

        /// <summary>
        /// Delegates straight to the task repository.
        /// </summary>
        public async Task<IList<int>> GetWorkOrderIdByAssetId(int assetId)
        {
            return await _workOrderTaskRepository.GetWorkOrderIdByAssetId(assetId);
        }

        /// <summary>
        /// The work order is saved with the Updated state, the same marker the other commands here
        /// set on records they change locally.
        /// </summary>
        public async Task Update(WorkOrderDto workOrder)
        {
            await ExecuteService(async () =>
            {
                var workOrderDomain = workOrder.MapToDomain();
                workOrderDomain.State = SynchronizationState.Updated;

                await _workOrderRepository.Update(workOrderDomain);
                return true;
            }, ServiceExecutionMode.Command);
        }
        
        /// <summary>
        /// The task is created through the task service first, and only then is the parent given
        /// the ChildUpdated state, so a failed create leaves the parent's state unchanged.
        /// </summary>
        public async Task NewWorkOrderTask(WorkOrderTaskDto workOrderTaskDto, int workOrderId)
        {
            await ExecuteService(async () =>
            {
                await _workOrderTaskService.New(workOrderTaskDto, workOrderId);
                var workOrderDomain = await _workOrderRepository.GetById(workOrderId);
                workOrderDomain.State = SynchronizationState.ChildUpdated;
                await _workOrderRepository.Update(workOrderDomain);
                
                return true;
            }, ServiceExecutionMode.Command);
        }
        
        /// <summary>
        /// Same order as NewWorkOrderTask: remove the task, then mark the parent.
        /// </summary>
        public async Task RemoveWorkOrderTask(WorkOrderTaskDto workOrderTaskDto, int workOrderId)
        {
            await ExecuteService(async () =>
            {
                await _workOrderTaskService.Remove(workOrderTaskDto, workOrderId);
                var workOrderDomain = await _workOrderRepository.GetById(workOrderId);
                workOrderDomain.State = SynchronizationState.ChildUpdated;
                await _workOrderRepository.Update(workOrderDomain);
                
                return true;
            }, ServiceExecutionMode.Command);
        }

        /// <summary>
        /// Builds a CurrentlySyncing tree of work order id, task ids and attachment ids, matching
        /// how Synchronize compares result ids and Children1. The tree is handed to ExecuteService.
        /// Its Select calls are deferred, so they run when the tree is enumerated.
        /// </summary>
        public async Task FeedbackTasks(List<WorkOrderTaskDto> workOrderTasks, int workOrderId)
        {
            CurrentlySyncing currentlySyncing = new CurrentlySyncing()
            {
                Id = workOrderId,
                Children1 = workOrderTasks.Select(t =>
                {
                    return new CurrentlySyncing()
                    {
                        Id = t.Id,
                        Children1 = t.Attachments.Select(a =>
                        {
                            return new CurrentlySyncing()
                            {
                                Id = a.AttachmentId
                            };
                        })
                    };
                })
            };

            await ExecuteService(async () =>
            {
                // Task feedback is stored before the parent gets the ChildUpdated state.
                await _workOrderTaskService.Feedback(workOrderTasks, workOrderId);
                var workOrder = await _workOrderRepository.GetById(workOrderId);
                workOrder.State = SynchronizationState.ChildUpdated;
                await _workOrderRepository.Update(workOrder);

                foreach(var workOrderTask in workOrderTasks)
                {
                    foreach(var timeHistory in workOrderTask.TimeHistory)
                    {
                        // A new, running time entry means the timer was started: the running
                        // notification is shown and a Play event is logged.
                        if (timeHistory.New && timeHistory.IsRunning)
                        {
                            await NotifyRunningTask(workOrder, workOrderTask);

                            var user = await _userService.Get();
                            
                            // Logged under the current user's id, with the start date written as
                            // day, month, year and 24-hour time.
                            AppCenterLogger.LogEvent("Play", user.Id.ToString(), new Dictionary<string, string>()
                            {
                                { "WorkOrderTaskId", workOrderTask.Id.ToString() },
                                { "WorkOrderId", workOrder.Id.ToString() },
                                { "StartDate", timeHistory.Date.ToString("dd/MM/yyyy HH:mm:ss") },
                                { "StaffId", timeHistory.Staff.Id.ToString() },
                            });
                        }
                        else if(timeHistory.Modified && !timeHistory.IsRunning)
                        {
                            // A modified, stopped entry cancels the running notification by the
                            // same id that NotifyRunningTask gives it. Example: task 42 gives
                            // -300000042.
                            await _notificationService.Cancel(-300000000 - workOrderTask.Id);
                            
                            var user = await _userService.Get();
                            
                            AppCenterLogger.LogEvent("Stop", user.Id.ToString(), new Dictionary<string, string>()
                            {
                                { "WorkOrderTaskId", workOrderTask.Id.ToString() },
                                { "WorkOrderId", workOrder.Id.ToString() },
                                { "StartDate", timeHistory.Date.ToString("dd/MM/yyyy HH:mm:ss") },
                                { "InsumedTime", timeHistory.InsumedTime.GetTime() },
                                { "StaffId", timeHistory.Staff.Id.ToString() },
                            });

                            // The staff assignment for this task and staff gets the time entry's
                            // Date as its execution date.
                            var workOrderTaskStaffDomain = await _workOrderTaskStaffRepository.GetByWorkOrderTaskIdAndStaffId(workOrderTask.Id, timeHistory.Staff.Id);
                            workOrderTaskStaffDomain.ExecutionDate = timeHistory.Date;
                            await _workOrderTaskStaffRepository.Update(workOrderTaskStaffDomain);
                        }
                    }
                }
                
                // The hasRunningTasks preference is refreshed from the repository after all
                // entries are processed, so it reflects every start and stop in this call.
                Preferences.Set("hasRunningTasks", await _workOrderTaskTimeHistoryRepository.HasRunningTasks());

                return true;
            }, ServiceExecutionMode.Command, currentlySyncing: currentlySyncing);
        }

        /// <summary>
        /// Saves the complementary task with the Updated state, stores its signature when one is
        /// new, and then gives the parent work order the ChildUpdated state.
        /// </summary>
        public async Task FeedbackComplementaryTask(WorkOrderComplementaryTaskDto complementaryTaskDto, int workOrderId)
        {
            await ExecuteService(async () =>
            {
                var complementaryTask = complementaryTaskDto.MapToDomain(workOrderId);
                complementaryTask.State = SynchronizationState.Updated;
                
                await _workOrderComplementaryTaskRepository.Update(complementaryTask);

                // The signature is inserted only when it is required, present, has no stored id
                // yet and is in the New state. Example: an attachment with Id 0 and state New is
                // inserted, while Id 15 is skipped.
                if(complementaryTaskDto.SignatureRequired && complementaryTaskDto.Attachment != null && complementaryTaskDto.Attachment.Id <= 0 && complementaryTaskDto.Attachment.State == SynchronizationState.New)
                {
                    await _attachmentRepository.Insert(complementaryTaskDto.Attachment.MapToDomain());
                }

                var workOrder = await _workOrderRepository.GetById(workOrderId);
                workOrder.State = SynchronizationState.ChildUpdated;
                
                await _workOrderRepository.Update(workOrder);

                return true;
            }, ServiceExecutionMode.Command);
        }
            
        /// <summary>
        /// Sets According and marks the work order Updated so the change is stored as a local edit.
        /// </summary>
        public async Task SetAccording(int id)
        {
            await ExecuteService(async () =>
            {
                var work = await _workOrderRepository.GetById(id);
                work.According = true;
                work.State = SynchronizationState.Updated;
                await _workOrderRepository.Update(work);

                return true;
            }, ServiceExecutionMode.Command);
        }

        /// <summary>
        /// Answers from the time history repository directly instead of the hasRunningTasks
        /// preference.
        /// </summary>
        public async Task<bool> HasRunningTasks()
        {
            var runningTaskStaffs = await _workOrderTaskTimeHistoryRepository.GetAllRunning();
            return runningTaskStaffs.Count > 0;
        }

        /// <summary>
        /// Shows an ongoing notification that stays after a tap. Its id is -300000000 minus the
        /// task id, which ties it to the cancel call in FeedbackTasks. The message joins the asset,
        /// part and task descriptions on three lines, so all three objects must be non-null. The
        /// payload carries RUNNING_TASK with both ids.
        /// </summary>
        private async Task NotifyRunningTask(Domain.WorkOrder workOrder, WorkOrderTaskDto workOrderTask)
        {
            await _notificationService.Send(new Shiny.Notifications.Notification()
            {
                Id = -300000000 - workOrderTask.Id,
                Android = new AndroidOptions()
                {
                    AutoCancel = false, // does not disappear on tap
                    OnGoing = true
                },
                Title = string.Format(AppResources.RunningTask, workOrder.Number),
                Message = workOrderTask.Asset.Description + Environment.NewLine + workOrderTask.Part.Description + Environment.NewLine + workOrderTask.Task.Description,
                Payload = new Dictionary<string, string>()
                {
                    { "category", "RUNNING_TASK" },
                    { "workOrderTaskId", $"{workOrderTask.Id}" },
                    { "workOrderId", $"{workOrder.Id}" }
                }
            });
        }
    }
}
