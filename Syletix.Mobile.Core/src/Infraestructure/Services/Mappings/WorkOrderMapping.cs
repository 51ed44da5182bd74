/*
 * Maps work orders between server get DTOs, the editable WorkOrderDto, the local domain WorkOrder,
 * the sync post DTO and a summary list row. Child tasks are mapped separately and passed in as
 * ready-made collections, so callers map the tasks before the work order. MapToListItem also reads
 * mobile configuration and task time history. From these it builds a display row with joined asset
 * names, a chosen layout level and completion counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class WorkOrderMapping
    {
        /// <summary>
        /// Flat server fields are copied one to one and the result is marked Synchronized.
        /// </summary>
        public static WorkOrder MapToDomain(this WorkOrderGetDto workOrder)
        {
            return new WorkOrder
            {
                Id = workOrder.Id,
                Number = workOrder.Number,
                CreatedDate = workOrder.CreatedDate,
                LayoutId = workOrder.LayoutId,
                Layout = workOrder.Layout,
                StartDate = workOrder.StartDate,
                CloseDate = workOrder.CloseDate,
                EndDate = workOrder.EndDate,
                StateId = workOrder.StateId,
                StateDescription = workOrder.State,
                SupplierId = workOrder.SupplierId,
                Supplier = workOrder.Supplier,
                Details = workOrder.Details,
                Internal = workOrder.Internal,
                According = workOrder.According,
                WithAuthorization = workOrder.WithAuthorization,
                Authorization = workOrder.Authorization,
                State = SynchronizationState.Synchronized
            };
        }

        /// <summary>
        /// Layout must be non-null, since its Id and Path are read directly. State and Supplier are
        /// optional; when absent, their ids and descriptions stay null. The domain State is not
        /// set.
        /// </summary>
        public static WorkOrder MapToDomain(this WorkOrderDto workOrder)
        {
            return new WorkOrder
            {
                Id = workOrder.Id,
                Number = workOrder.Number,
                CreatedDate = workOrder.CreatedDate,
                LayoutId = workOrder.Layout.Id,
                Layout = workOrder.Layout.Path,
                StartDate = workOrder.StartDate,
                CloseDate = workOrder.CloseDate,
                EndDate = workOrder.EndDate,
                StateId = workOrder.State?.Id,
                StateDescription = workOrder.State?.Description,
                SupplierId = workOrder.Supplier?.Id,
                Supplier = workOrder.Supplier?.Description,
                Details = workOrder.Details,
                Internal = workOrder.Internal,
                According = workOrder.According,
                WithAuthorization = workOrder.WithAuthorization,
                Authorization = workOrder.Authorization
            };
        }

        /// <summary>
        /// Dates are converted only when present and otherwise stay null. SyncState is the integer
        /// value of the domain State enum, so the server receives the local synchronization state
        /// as a number.
        /// </summary>
        public static WorkOrderPostDto MapToPostDto(this WorkOrder workOrder, IEnumerable<WorkOrderTaskPostDto> tasks, IEnumerable<WorkOrderComplementaryTaskPostDto> complementaryTasks)
        {
            return new WorkOrderPostDto
            {
                Id = workOrder.Id,
                StartDate = workOrder.StartDate?.MapToDateDtoWithTime(),
                EndDate = workOrder.EndDate?.MapToDateDtoWithTime(),
                Tasks = tasks,
                ComplementaryTasks = complementaryTasks,
                Details = workOrder.Details,
                According = workOrder.According,
                SyncState = (int)workOrder.State
            };
        }

        /// <summary>
        /// Returns null for a null work order. The State and Supplier DTOs are built only when
        /// their ids are set. Layout carries only the path, not LayoutId.
        /// </summary>
        public static WorkOrderDto MapToDto(this WorkOrder workOrder, List<WorkOrderTaskDto> tasks, List<WorkOrderComplementaryTaskDto> complementaryTasks)
        {
            if (workOrder != null)
            {
                return new WorkOrderDto
                {
                    Id = workOrder.Id,
                    Number = workOrder.Number,
                    CreatedDate = workOrder.CreatedDate,
                    StartDate = workOrder.StartDate,
                    EndDate = workOrder.EndDate,
                    CloseDate = workOrder.CloseDate,
                    State = workOrder.StateId == null ? null : new ParameterDto
                    {
                        Id = (int)workOrder.StateId,
                        Description = workOrder.StateDescription
                    },
                    Supplier = workOrder.SupplierId == null ? null : new SupplierDto
                    {
                        Id = (int)workOrder.SupplierId,
                        Description = workOrder.Supplier
                    },
                    Layout = new LayoutDto { Path = workOrder.Layout },
                    Details = workOrder.Details,
                    According = workOrder.According,
                    WithAuthorization = workOrder.WithAuthorization,
                    Authorization = workOrder.Authorization,
                    Internal = workOrder.Internal,
                    Tasks = tasks,
                    ComplementaryTasks = complementaryTasks
                };
            }

            return null;
        }

        public static WorkOrderListItem MapToListItem(this WorkOrder workOrder, IList<WorkOrderTask> tasks, IList<WorkOrderComplementaryTask> complementaryTasks,
            IList<MobileConfigurationDto> mobileConfiguration, IList<WorkOrderTaskTimeHistory> timeHistory)
        {
            // The layout level comes from the WorkOrdersLayoutLevel option. A missing entry or an
            // empty value falls back to "1", and int.Parse throws on non-numeric text.
            var workOrderLayoutLevel = int.Parse(mobileConfiguration.FirstOrDefault(x => x.OptionId == OptionMobile.WorkOrdersLayoutLevel && !string.IsNullOrEmpty(x.Value))?.Value ?? "1");

            // Each asset is appended with a leading " / " separator, and the first three
            // characters are then cut off. For example, assets Pump and Valve give " / Pump /
            // Valve", which becomes "Pump / Valve". With no tasks the string stays empty and the
            // slice is skipped.
            string assets = string.Empty;
            string assetTypes = string.Empty;
            foreach (var task in tasks.Select(x => x.Asset))
            {
                assets += " / " + task;
            }
            if (!string.IsNullOrEmpty(assets))
                assets = assets[3..^0];
            
            // Asset types are joined the same way as assets.
            foreach (var task in tasks.Select(x => x.AssetType))
            {
                assetTypes += " / " + task;
            }
            if (!string.IsNullOrEmpty(assetTypes))
                assetTypes = assetTypes[3..^0];

            var levels = workOrder.Layout.Split('/');
            var hasTimeHistory = false;
            // HasTimeHistory becomes true as soon as any task has at least one time history
            // record, and the loop stops at the first match.
            foreach (var task in tasks)
            {
                if (timeHistory.Count(h => h.WorkOrderTaskId == task.Id) > 0)
                {
                    hasTimeHistory = true;
                    break;
                }
            }

            // Type uses the localized Internal or External text. A task counts as realized when it
            // has a RealizationDate, and a complementary task when Realized is set. Tasks is
            // reduced to each task's Id and PlannedDate.
            return new WorkOrderListItem
            {
                Id = workOrder.Id,
                Number = workOrder.Number,
                CreatedDate = workOrder.CreatedDate,
                Type = workOrder.Internal ? AppResources.Internal : AppResources.External,
                Layout = workOrderLayoutLevel <= levels.Length ? levels[workOrderLayoutLevel - 1].Trim() : levels[^1].Trim(),
                Assets = assets,
                CloseDate = workOrder.CloseDate,
                TasksAmount = tasks.Count,
                RealizedTasks = tasks.Count(x => x.RealizationDate != null),
                ComplementaryTasksAmount = complementaryTasks.Count,
                RealizedComplementaryTasks = complementaryTasks.Count(x => x.Realized != null),
                Details = workOrder.Details,
                StateDescription = workOrder.StateDescription,
                AssetTypes = assetTypes,
                HasTimeHistory = hasTimeHistory,
                Tasks = tasks.Select(t => new WorkOrderTaskDto { Id = t.Id, PlannedDate = t.PlannedDate }).ToList(),
                SynchronizationState = workOrder.State
            };
        }
    }
}
