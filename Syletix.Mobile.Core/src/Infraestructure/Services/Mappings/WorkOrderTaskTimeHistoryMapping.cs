/*
 * Converts time-log entries of a work-order task between a GET DTO, the domain
 * WorkOrderTaskTimeHistory, a POST DTO and a Dto with a nested StaffDto. The domain StartDate is
 * filled from the DTOs' Date field and written back out as Date. IsRunning, InternalId and
 * StartedAsMultiple pass only between the domain object and the Dto. The GET mapping sets
 * IsRunning to false, and the POST mapping sends none of the three.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class WorkOrderTaskTimeHistoryMapping
    {
        /// <summary>
        /// Date is converted with ToDateTime. InternalId and StartedAsMultiple are not set and keep
        /// their defaults, and the staff name fields are copied flat.
        /// </summary>
        public static WorkOrderTaskTimeHistory MapToDomain(this WorkOrderTaskTimeHistoryGetDto workOrderTaskTimeHistory)
        {
            return new WorkOrderTaskTimeHistory
            {
                Id = workOrderTaskTimeHistory.Id,
                WorkOrderTaskId = workOrderTaskTimeHistory.WorkOrderTaskId,
                StartDate = workOrderTaskTimeHistory.Date.ToDateTime(),
                InsumedTime = workOrderTaskTimeHistory.InsumedTime,
                IsRunning = false,
                Reason = workOrderTaskTimeHistory.Reason,
                StaffId = workOrderTaskTimeHistory.StaffId,
                StaffName = workOrderTaskTimeHistory.StaffName,
                StaffLasname = workOrderTaskTimeHistory.StaffLastname
            };
        }

        /// <summary>
        /// The owning task id comes from the argument rather than the Dto. Staff id and names are
        /// read from the nested Staff, which must be non-null.
        /// </summary>
        public static WorkOrderTaskTimeHistory MapToDomain(this WorkOrderTaskTimeHistoryDto workOrderTaskTimeHistory, int workOrderTaskId)
        {
            return new WorkOrderTaskTimeHistory
            {
                Id = workOrderTaskTimeHistory.Id,
                InternalId = workOrderTaskTimeHistory.InternalId,
                WorkOrderTaskId = workOrderTaskId,
                StartDate = workOrderTaskTimeHistory.Date,
                InsumedTime = workOrderTaskTimeHistory.InsumedTime,
                IsRunning = workOrderTaskTimeHistory.IsRunning,
                Reason = workOrderTaskTimeHistory.Reason,
                StaffId = workOrderTaskTimeHistory.Staff.Id,
                StaffName = workOrderTaskTimeHistory.Staff.Names,
                StaffLasname = workOrderTaskTimeHistory.Staff.LastName,
                StartedAsMultiple = workOrderTaskTimeHistory.StartedAsMultiple
            };
        }

        /// <summary>
        /// StartDate is formatted with MapToDateDtoWithTime, where the staff mapping uses
        /// MapToDateDto. Staff is sent by id only; the names, IsRunning, InternalId and
        /// StartedAsMultiple are left out.
        /// </summary>
        public static WorkOrderTaskTimeHistoryPostDto MapToPostDto(this WorkOrderTaskTimeHistory workOrderTaskTimeHistory)
        {
            return new WorkOrderTaskTimeHistoryPostDto
            {
                Id = workOrderTaskTimeHistory.Id,
                Date = workOrderTaskTimeHistory.StartDate.MapToDateDtoWithTime(),
                InsumedTime = workOrderTaskTimeHistory.InsumedTime,
                Reason = workOrderTaskTimeHistory.Reason,
                Staff = new EntityPostDto
                {
                    Id = workOrderTaskTimeHistory.StaffId
                }
            };
        }

        /// <summary>
        /// The StaffDto here gets only the id and names, with no Description or Specialty set.
        /// </summary>
        public static WorkOrderTaskTimeHistoryDto MapToDto(this WorkOrderTaskTimeHistory workOrderTaskTimeHistory)
        {
            return new WorkOrderTaskTimeHistoryDto
            {
                Id = workOrderTaskTimeHistory.Id,
                InternalId = workOrderTaskTimeHistory.InternalId,
                Date = workOrderTaskTimeHistory.StartDate,
                InsumedTime = workOrderTaskTimeHistory.InsumedTime,
                IsRunning = workOrderTaskTimeHistory.IsRunning,
                Reason = workOrderTaskTimeHistory.Reason,
                Staff = new StaffDto
                {
                    Id = workOrderTaskTimeHistory.StaffId,
                    Names = workOrderTaskTimeHistory.StaffName,
                    LastName = workOrderTaskTimeHistory.StaffLasname
                },
                StartedAsMultiple = workOrderTaskTimeHistory.StartedAsMultiple
            };
        }
    }
}
