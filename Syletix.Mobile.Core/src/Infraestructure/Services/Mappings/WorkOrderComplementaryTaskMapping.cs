/*
 * Maps complementary work order tasks between server get DTOs, the editable task DTO, the local
 * domain object and the post DTO. Records read from the server are flagged Synchronized. Records
 * rebuilt from the editable DTO take their work order id from the caller and leave State unset.
 * Outbound mappings take an optional Attachment and delegate to that attachment's own MapToPostDto
 * or MapToDto.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class WorkOrderComplementaryTaskMapping
    {
        /// <summary>
        /// Copies flat fields one to one and marks the result Synchronized, since it reflects
        /// server state. The input is not checked for null.
        /// </summary>
        public static WorkOrderComplementaryTask MapToDomain(this WorkOrderComplementaryTaskGetDto workOrderComplementaryTask)
        {
            return new WorkOrderComplementaryTask
            {
                Id = workOrderComplementaryTask.Id,
                WorkOrderId = workOrderComplementaryTask.WorkOrderId,
                Initial = workOrderComplementaryTask.Initial,
                SignatureRequired = workOrderComplementaryTask.SignatureRequired,
                TaskId = workOrderComplementaryTask.TaskId,
                Task = workOrderComplementaryTask.Task,
                SelectStaff = workOrderComplementaryTask.SelectStaff,
                Realized = workOrderComplementaryTask.Realized,
                State = SynchronizationState.Synchronized
            };
        }

        /// <summary>
        /// The DTO does not carry the work order id, so the caller supplies it. Task must be
        /// non-null because its Id and Description are read directly. Staff may be null, which
        /// leaves StaffId null.
        /// </summary>
        public static WorkOrderComplementaryTask MapToDomain(this WorkOrderComplementaryTaskDto workOrderComplementaryTask, int workOrderId)
        {
            return new WorkOrderComplementaryTask
            {
                Id = workOrderComplementaryTask.Id,
                WorkOrderId = workOrderId,
                Initial = workOrderComplementaryTask.Initial,
                SignatureRequired = workOrderComplementaryTask.SignatureRequired,
                TaskId = workOrderComplementaryTask.Task.Id,
                Task = workOrderComplementaryTask.Task.Description,
                SelectStaff = workOrderComplementaryTask.SelectStaff,
                Realized = workOrderComplementaryTask.Realized,
                StaffId = workOrderComplementaryTask.Staff?.Id
            };
        }

        /// <summary>
        /// Realized.Value requires Realized to be set. Staff is sent only when StaffId has a value,
        /// as a bare id reference. The task likewise travels as an id-only EntityPostDto.
        /// </summary>
        public static WorkOrderComplementaryTaskPostDto MapToPostDto(this WorkOrderComplementaryTask workOrderComplementaryTask, Attachment attachment)
        {
            return new WorkOrderComplementaryTaskPostDto
            {
                Id = workOrderComplementaryTask.Id,
                Realized = workOrderComplementaryTask.Realized.Value,
                Initial = workOrderComplementaryTask.Initial,
                Task = new EntityPostDto
                {
                    Id = workOrderComplementaryTask.TaskId
                },
                SignatureRequired = workOrderComplementaryTask.SignatureRequired,
                Staff = workOrderComplementaryTask.StaffId == null ? null : new EntityPostDto
                {
                    Id = (int)workOrderComplementaryTask.StaffId
                },
                Attachment = attachment != null ? attachment.MapToPostDto() : null
            };
        }

        /// <summary>
        /// Unlike the post mapping, Realized is passed through unchanged and may be null. StaffId
        /// and WorkOrderId are not carried into the DTO.
        /// </summary>
        public static WorkOrderComplementaryTaskDto MapToDto(this WorkOrderComplementaryTask workOrderComplementaryTask, Attachment attachment)
        {
            return new WorkOrderComplementaryTaskDto
            {
                Id = workOrderComplementaryTask.Id,
                Realized = workOrderComplementaryTask.Realized,
                Initial = workOrderComplementaryTask.Initial,
                Task = new TaskDto
                {
                    Id = workOrderComplementaryTask.TaskId,
                    Description = workOrderComplementaryTask.Task
                },
                SelectStaff = workOrderComplementaryTask.SelectStaff,
                SignatureRequired = workOrderComplementaryTask.SignatureRequired,
                Attachment = attachment != null ? attachment.MapToDto() : null
            };
        }
    }
}
