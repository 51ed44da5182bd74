/*
 * Reads work-order tasks from local repositories into DTOs, records user edits with a
 * synchronization state, and writes back field feedback, splitting reported time and costs when
 * several tasks are submitted together. Reads go through GetByWorkOrderId or GetById, then
 * LoadTask, which attaches child collections (attachments, specialties, staff, supplies, answers,
 * time history) and a label. New and Remove only mark or delete the task row. Feedback maps each
 * DTO back to domain rows, recomputes times, replaces child rows, and saves all tasks with one
 * UpdateList call at the end. Several methods depend on options read from the current user
 * returned by IUserService.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Domain.Entities;
using Syletix.Mobile.Core.Infraestructure.Enums;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using SyleBex.Services;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using User = Syletix.Mobile.Core.Infraestructure.Services.Models.User;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class WorkOrderTaskService : BaseService, IWorkOrderTaskService
    {
        private readonly IWorkOrderTaskRepository _workOrderTaskRepository;
        private readonly IUserService _userService;
        private readonly IWorkOrderTaskStaffRepository _workOrderTaskStaffRepository;
        private readonly IWorkOrderTaskSpecialtyRepository _workOrderTaskSpecialtyRepository;
        private readonly IWorkOrderTaskSupplyRepository _workOrderTaskSupplyRepository;
        private readonly IWorkOrderTaskTimeHistoryRepository _workOrderTaskTimeHistoryRepository;
        private readonly IWorkOrderTaskAnswerRepository _workOrderTaskAnswerRepository;
        private readonly IAttachmentRepository _attachmentRepository;
        private readonly INotificationService _notificationService;
        private readonly ITaskRepository _taskRepository;
        private readonly ILabelRepository _labelRepository;

        public WorkOrderTaskService(
            IWorkOrderTaskRepository workOrderTaskRepository,
            IUserService userService,
            IWorkOrderTaskStaffRepository workOrderTaskStaffRepository,
            IWorkOrderTaskSpecialtyRepository workOrderTaskSpecialtyRepository,
            IWorkOrderTaskSupplyRepository workOrderTaskSupplyRepository,
            IWorkOrderTaskTimeHistoryRepository workOrderTaskTimeHistoryRepository,
            IWorkOrderTaskAnswerRepository workOrderTaskAnswerRepository,
            IAttachmentRepository attachmentRepository,
            ITaskRepository taskRepository,
            ILabelRepository labelRepository,
            INotificationService notificationService)
        {
            _workOrderTaskRepository = workOrderTaskRepository;
            _userService = userService;
            _workOrderTaskStaffRepository = workOrderTaskStaffRepository;
            _workOrderTaskSpecialtyRepository = workOrderTaskSpecialtyRepository;
            _workOrderTaskSupplyRepository = workOrderTaskSupplyRepository;
            _workOrderTaskTimeHistoryRepository = workOrderTaskTimeHistoryRepository;
            _workOrderTaskAnswerRepository = workOrderTaskAnswerRepository;
            _attachmentRepository = attachmentRepository;
            _notificationService = notificationService;
            _taskRepository = taskRepository;
            _labelRepository = labelRepository;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return true;
        }

        public async Task<List<WorkOrderTaskDto>> GetByWorkOrderId(int workOrderId, bool fullyLoadTasks)
        {
            var user = await _userService.Get();
            var showFinishedTaskOption = user.GetMobileOption(User.OptionMobile.ShowFinalizedTasks);

            user.GetMobileOption(User.OptionMobile.ShowOnlyAssignedTasks);
            // When the show-finalized option is missing or has an empty value, finished tasks are
            // included (true). Any other value goes through bool.Parse, which accepts only "true"
            // or "false" (case-insensitive) and throws on anything else.
            var workOrderTasksDomain = await _workOrderTaskRepository.GetByWorkOrderId(workOrderId, showFinishedTaskOption == null || string.IsNullOrEmpty(showFinishedTaskOption.Value) ? true : bool.Parse(showFinishedTaskOption.Value));

            var workOrderTasks = workOrderTasksDomain.Select(t =>
            {
                return WorkOrderTaskMapping.MapToDto(t);
            }).ToList();

            // For one enterprise value, the list is sorted by TaskType and WorkRequest number and
            // then sorted again by Order. LINQ's OrderBy is stable, so the final sequence follows
            // Order, and tasks with equal Order keep their TaskType and number order. Every other
            // enterprise sorts by Order only.
            if (user.Enterprise.ToLower() == "dalvovel")
            {
                workOrderTasks = workOrderTasks.OrderBy(x => x.TaskType).ThenBy(x => x.WorkRequest?.Number).OrderBy(x => x.Order).ToList();
            }
            else
            {
                workOrderTasks = workOrderTasks.OrderBy(x => x.Order).ToList();
            }

            // Tasks load one after another. Each LoadTask call reads the labels again and always
            // reads time history, so a work order with N tasks needs at least 2N repository reads.
            foreach (var task in workOrderTasks)
            {
                await LoadTask(task, fullyLoadTasks);
            }

            return workOrderTasks;
        }

        public async Task<WorkOrderTaskDto> GetById(int id, bool fullyLoadTask)
        {
            var task = WorkOrderTaskMapping.MapToDto(await _workOrderTaskRepository.GetById(id));

            await LoadTask(task, fullyLoadTask);

            return task;
        }

        /// <summary>
        /// Fills a DTO that has just been mapped. A full load reads every child collection and
        /// replaces task.Task with the repository copy. A light load sets empty lists instead, so
        /// callers such as Feedback can enumerate Specialties, Staffs, Supplies and Answers without
        /// null checks.
        /// </summary>
        private async Task LoadTask(WorkOrderTaskDto task, bool fullyLoadTask)
        {
            var labels = await _labelRepository.Get();
            if (fullyLoadTask)
            {
                task.Attachments = (await _attachmentRepository.GetAllByEntity(task.Id, (int)AttachmentEntity.WorkOrderTask)).Select(x => AttachmentMapping.MapToDto(x)).ToList();
                task.Specialties = (await _workOrderTaskSpecialtyRepository.GetByWorkOrderTaskId(task.Id)).Select(x => WorkOrderTaskSpecialtyMapping.MapToDto(x)).ToList();
                task.Staffs = (await _workOrderTaskStaffRepository.GetByWorkOrderTaskId(task.Id)).Select(x => WorkOrderTaskStaffMapping.MapToDto(x)).ToList();
                task.Supplies = (await _workOrderTaskSupplyRepository.GetByWorkOrderTaskId(task.Id)).Select(x => WorkOrderTaskSupplyMapping.MapToDto(x)).ToList();
                task.Answers = (await _workOrderTaskAnswerRepository.GetByWorkOrderTaskId(task.Id)).Select(x => WorkOrderTaskAnswerMapping.MapToParameterDto(x)).ToList();

                //Load task data
                var measurementUnit = task.Task.MeasurementUnit;
                var lowerBound = task.Task.LowerBound;
                var mediumBound = task.Task.MediumBound;
                var upperBound = task.Task.UpperBound;

                // The unit and the three bounds captured above came from the work-order task
                // mapping. The reloaded task DTO would replace them, so they are written back
                // after the reload.
                task.Task = TaskMapping.MapToDto(await _taskRepository.GetById(task.Task.Id));

                task.Task.MeasurementUnit = measurementUnit;
                task.Task.LowerBound = lowerBound;
                task.Task.MediumBound = mediumBound;
                task.Task.UpperBound = upperBound;
            }
            else
            {
                task.Attachments = new List<AttachmentDto>();
                task.Specialties = new List<WorkOrderTaskSpecialtyDto>();
                task.Staffs = new List<WorkOrderTaskStaffDto>();
                task.Supplies = new List<WorkOrderTaskSupplyDto>();
                task.Answers = new List<ParameterDto>();
            }

            // Time history is loaded in both modes because the swipe flag below depends on it.
            task.TimeHistory = (await _workOrderTaskTimeHistoryRepository.GetByWorkOrderTaskId(task.Id)).Select(x => WorkOrderTaskTimeHistoryMapping.MapToDto(x)).ToList();

            // A task cannot be swiped left while any of its time-history entries is running. An
            // empty history allows the swipe.
            task.CanBeSwipedLeft = !task.TimeHistory.Any(t => t.IsRunning);
            task.TaskLabel = labels.Task;
        }

        /// <summary>
        /// Handles both insert and update. A positive Id marks an existing row, which is flagged
        /// Updated. Any other Id gets a fresh local Id from GetNewId and is flagged New before
        /// insertion.
        /// </summary>
        public async Task New(WorkOrderTaskDto workOrderTaskDto, int workOrderId)
        {
            var workOrderTask = WorkOrderTaskMapping.MapToDomain(workOrderTaskDto, workOrderId);

            var user = await _userService.Get();

            if (workOrderTask.Id > 0)
            {
                workOrderTask.State = SynchronizationState.Updated;

                await _workOrderTaskRepository.Update(workOrderTask);
            }
            else
            {
                workOrderTask.Id = await _workOrderTaskRepository.GetNewId();
                workOrderTask.State = SynchronizationState.New;

                await _workOrderTaskRepository.Insert(workOrderTask);
            }

            var showOnlyAssignedTasksOption = user.GetMobileOption(User.OptionMobile.ShowOnlyAssignedTasks);
            // A missing or empty option means false. A non-empty value must parse as a boolean, or
            // bool.Parse throws.
            var showOnlyAssignedTasks = showOnlyAssignedTasksOption != null && !string.IsNullOrEmpty(showOnlyAssignedTasksOption.Value) && bool.Parse(showOnlyAssignedTasksOption.Value);
            if (showOnlyAssignedTasks)
            {
                // Runs after both the insert path and the update path. It adds the current user's
                // staff record as an assignee of the task, so user.Staff must be set whenever this
                // option is on.
                var staff = new WorkOrderTaskStaff();

                staff.Id = await _workOrderTaskStaffRepository.GetNewId();
                staff.WorkOrderTaskId = workOrderTask.Id;
                staff.AssignedDate = DateTime.Now;

                staff.StaffId = user.Staff.Id;
                staff.StaffName = user.Staff.Names;
                staff.StaffLastname = user.Staff.LastName;

                await _workOrderTaskStaffRepository.Insert(staff);
            }
        }

        /// <summary>
        /// A positive Id is kept and flagged Deleted through Update. Any other Id is removed from
        /// the repository directly.
        /// </summary>
        public async Task Remove(WorkOrderTaskDto workOrderTaskDto, int workOrderId)
        {
            var workOrderTask = WorkOrderTaskMapping.MapToDomain(workOrderTaskDto, workOrderId);

            if (workOrderTask.Id > 0)
            {
                workOrderTask.State = SynchronizationState.Deleted;

                await _workOrderTaskRepository.Update(workOrderTask);
            }
            else
            {
                await _workOrderTaskRepository.Remove(workOrderTask);
            }
        }

        public async Task Feedback(List<WorkOrderTaskDto> workOrderTasks, int workOrderId)
        {
            var user = await _userService.Get();
            // Each system option counts only when it is present and Enabled; otherwise the
            // variable is null. The staff-time branches below test these for null.
            var insumedTimeStaffEqualTask = user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.InsumedTimeStaffEqualTask && x.Enabled);
            var automaticInsumedTimeStaff = user.SystemOptions.FirstOrDefault(x => x.Id == User.SystemParameter.AutomaticInsumedTimeStaff && x.Enabled);
            // Nullable Sum skips null ExpectedTime values. The total is taken across all submitted
            // tasks and feeds the proportional share below.
            var totalExpectedTime = workOrderTasks.Sum(x => x.ExpectedTime) ?? 0;

            List<WorkOrderTask> tasks = new List<WorkOrderTask>();

            foreach (var workOrderTaskDto in workOrderTasks)
            {
                var specialties = new List<WorkOrderTaskSpecialty>();
                var staffs = new List<WorkOrderTaskStaff>();
                var supplies = new List<WorkOrderTaskSupply>();
                var answers = new List<WorkOrderTaskAnswer>();
                // Child rows are mapped with the task's Id. Each DTO's Specialties, Staffs,
                // Supplies, Answers, Attachments and TimeHistory must be non-null.
                var workOrderTask = WorkOrderTaskMapping.MapToDomain(workOrderTaskDto, workOrderId);

                specialties.AddRange(workOrderTaskDto.Specialties.Select(x => WorkOrderTaskSpecialtyMapping.MapToDomain(x, workOrderTask.Id)));
                staffs.AddRange(workOrderTaskDto.Staffs.Select(x => WorkOrderTaskStaffMapping.MapToDomain(x, workOrderTask.Id)));
                supplies.AddRange(workOrderTaskDto.Supplies.Select(x => WorkOrderTaskSupplyMapping.MapToDomain(x, workOrderTask.Id)));
                answers.AddRange(workOrderTaskDto.Answers.Select(x => WorkOrderTaskAnswerMapping.MapToDomain(x, workOrderTask.Id)));

                // Taken from the DTO's staff values before any of the splitting below changes
                // them. Automatic mode uses this figure.
                var totalStaffTime = staffs.Sum(x => x.InsumedTime) ?? 0;

                // Every submitted task is flagged Updated, whether or not it existed before.
                workOrderTask.State = SynchronizationState.Updated;

                if (workOrderTasks.Count > 1)
                {
                    // Splits the reported time across tasks in proportion to expected time. For
                    // example, 4 hours reported on a task expecting 2 of 8 expected hours in total
                    // gives 1 hour. A task with no ExpectedTime counts as 0; with a zero total the
                    // split is even.
                    var share = totalExpectedTime > 0 ? (workOrderTask.ExpectedTime ?? 0) / totalExpectedTime : 1.0 / workOrderTasks.Count;
                    // Uses this DTO's own reported time multiplied by its share.
                    workOrderTask.InsumedTime = workOrderTaskDto.InsumedTime * share;
                    if (workOrderTask.LaborCost != null)
                        workOrderTask.LaborCost = Math.Round(workOrderTask.LaborCost.Value / workOrderTasks.Count * 100) / 100;
                    if (workOrderTask.SupplyCost != null)
                        workOrderTask.SupplyCost = Math.Round(workOrderTask.SupplyCost.Value / workOrderTasks.Count * 100) / 100;

                    // Only consumables are divided evenly across tasks. Tools keep their full
                    // Necessary and Consumed quantities.
                    foreach (var supply in supplies.Where(x => !x.IsTool))
                    {
                        supply.Necessary = supply.Necessary / workOrderTasks.Count;
                        supply.Consumed = supply.Consumed / workOrderTasks.Count;
                    }

                    foreach (var staff in staffs)
                    {
                        if (insumedTimeStaffEqualTask != null)
                        {
                            // In equal-time mode, a staff member with no time receives the task's
                            // whole split time. One who already has time is scaled by the task's
                            // share. For example, 2 hours at share 0.25 becomes 0.5.
                            if (workOrderTask.InsumedTime > 0 && (staff.InsumedTime == null || staff.InsumedTime == 0))
                            {
                                staff.InsumedTime = workOrderTask.InsumedTime;
                            }
                            else
                            {
                                staff.InsumedTime = staff.InsumedTime * share;
                            }
                        }
                        else if (automaticInsumedTimeStaff != null)
                        {
                            if (staff.InsumedTime > 0)
                            {
                                // Scales the task's share of the reported time by the sum of all
                                // staff time on this task, the same for every staff member, who
                                // then receives an equal share.
                                if (totalExpectedTime > 0)
                                    workOrderTask.InsumedTime = totalStaffTime * workOrderTaskDto.InsumedTime * share / totalExpectedTime;
                                // Uses the number of tasks as the divisor, not the number of
                                // staff. For example, with 6 staff hours, 4 reported hours, share
                                // 0.25 and 8 expected hours, the task gets 0.75, and with 2 tasks
                                // each staff member gets 0.375. The task value is rewritten for
                                // each staff member with time, but its inputs do not change inside
                                // the loop, so it stays the same.
                                staff.InsumedTime = workOrderTask.InsumedTime / workOrderTasks.Count;
                            }
                            else
                            {
                                staff.InsumedTime = workOrderTask.InsumedTime / workOrderTasks.Count;
                            }
                        }
                        else
                        {
                            staff.InsumedTime = workOrderTask.InsumedTime / workOrderTasks.Count;
                        }

                        // Flags the current user's own staff row only when the task has positive
                        // time. user.Staff must therefore be set.
                        if (workOrderTask.InsumedTime > 0 && staff.StaffId == user.Staff.Id)
                        {
                            staff.IsModified = true;
                        }

                        // In this branch, only the stored staff rows for staff in this submission
                        // are removed before the InsertList below. Specialty, supply and answer
                        // rows are not cleared here.
                        await _workOrderTaskStaffRepository.RemoveByWorkOrderTaskIdAndStaffId(workOrderTask.Id, staff.StaffId);
                    }
                }
                else
                {
                    // With a single task, only equal-time mode changes staff time: staff with none
                    // get an even share of the task time. For example, 3 hours and 2 staff gives
                    // 1.5 each. Staff who already have time keep it.
                    staffs.ForEach(staff =>
                    {
                        if (insumedTimeStaffEqualTask != null)
                        {
                            if (workOrderTask.InsumedTime > 0 && (staff.InsumedTime == null || staff.InsumedTime == 0))
                            {
                                staff.InsumedTime = workOrderTask.InsumedTime / staffs.Count;
                            }
                        }
                        if (workOrderTask.InsumedTime > 0 && staff.StaffId == user.Staff.Id)
                        {
                            staff.IsModified = true;
                        }
                    });

                    // In automatic mode without equal-time mode, the task's time becomes the sum
                    // of its staff times, which overrides the value reported on the task.
                    if (automaticInsumedTimeStaff != null)
                    {
                        if (insumedTimeStaffEqualTask == null)
                            workOrderTask.InsumedTime = totalStaffTime;
                    }

                    // Clears all four child tables for the task so the inserts below replace them
                    // instead of adding to them.
                    await _workOrderTaskStaffRepository.RemoveByWorkOrderTaskId(workOrderTask.Id);
                    await _workOrderTaskSpecialtyRepository.RemoveByWorkOrderTaskId(workOrderTask.Id);
                    await _workOrderTaskSupplyRepository.RemoveByWorkOrderTaskId(workOrderTask.Id);
                    await _workOrderTaskAnswerRepository.RemoveByWorkOrderTaskId(workOrderTask.Id);
                }

                await _workOrderTaskSpecialtyRepository.InsertList(specialties);
                await _workOrderTaskStaffRepository.InsertList(staffs);
                await _workOrderTaskSupplyRepository.InsertList(supplies);
                await _workOrderTaskAnswerRepository.InsertList(answers);

                tasks.Add(workOrderTask);

                // Only attachments flagged New that have no positive Id are inserted. Existing
                // attachments are left as they are.
                var attachments = workOrderTaskDto.Attachments.Where(x => x.State == SynchronizationState.New && !(x.Id > 0)).Select(x => AttachmentMapping.MapToDomain(x)).ToList();

                foreach (var attachment in attachments)
                {
                    await _attachmentRepository.Insert(attachment);
                }

                foreach (var t in workOrderTaskDto.TimeHistory)
                {
                    var timeHistory = WorkOrderTaskTimeHistoryMapping.MapToDomain(t, workOrderTask.Id);

                    // New is checked first, so an entry flagged both New and Modified is inserted,
                    // not updated. Entries with neither flag are skipped.
                    if (t.New)
                    {
                        await _workOrderTaskTimeHistoryRepository.Insert(timeHistory);
                    }
                    else if (t.Modified)
                    {
                        await _workOrderTaskTimeHistoryRepository.Update(timeHistory);
                    }
                }
            }
            // Task rows are saved together only after every task's child rows, attachments and
            // time history have been written.
            await _workOrderTaskRepository.UpdateList(tasks);
        }
    }
}
