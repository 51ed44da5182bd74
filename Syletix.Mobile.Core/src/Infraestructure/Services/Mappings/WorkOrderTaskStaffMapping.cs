/*
 * Converts staff assignments on a work-order task between the shared resource GET DTO, the domain
 * WorkOrderTaskStaff, a POST DTO and a Dto that nests a StaffDto with its specialty. The domain
 * object keeps staff and specialty as flat id and name fields. MapToDto rebuilds the nesting, and
 * MapToPostDto sends the staff only as an id. IsModified, IsDeleted and AutoAssigned travel
 * through the Dto and POST mappings, while the GET mapping sets the first two to false.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class WorkOrderTaskStaffMapping
    {
        /// <summary>
        /// On this resource DTO, EntityId is the staff id, Entity is the specialty name and
        /// SpecialtyId is a separate field. Id, EntityId, SpecialtyId and AssignedDate are read
        /// through .Value and must be present. A record loaded here starts as not modified and not
        /// deleted. AutoAssigned is not set, so it keeps its default.
        /// </summary>
        public static WorkOrderTaskStaff MapToDomain(this WorkOrderTaskResourceGetDto staff)
        {
            return new WorkOrderTaskStaff
            {
                ResourceId = staff.Id.Value,
                WorkOrderTaskId = staff.WorkOrderTaskId,
                StaffId = staff.EntityId.Value,
                StaffName = staff.StaffName,
                StaffLastname = staff.StaffLastname,
                SpecialtyId = staff.SpecialtyId.Value,
                Specialty = staff.Entity,
                AssignedDate = staff.AssignedDate.Value,
                ExecutionDate = staff.ExecutionDate,
                InsumedTime = staff.InsumedTime,
                HourCost = staff.HourCost,
                IsModified = false,
                IsDeleted = false
            };
        }

        /// <summary>
        /// The owning task id comes from the argument. Staff and specialty fields are flattened out
        /// of the nested Staff and Staff.Specialty, so both must be non-null.
        /// </summary>
        public static WorkOrderTaskStaff MapToDomain(this WorkOrderTaskStaffDto staff, int workOrderTaskId)
        {
            return new WorkOrderTaskStaff
            {
                ResourceId = staff.ResourceId,
                WorkOrderTaskId = workOrderTaskId,
                StaffId = staff.Staff.Id,
                StaffName = staff.Staff.Names,
                StaffLastname = staff.Staff.LastName,
                SpecialtyId = staff.Staff.Specialty.Id,
                Specialty = staff.Staff.Specialty.Description,
                AssignedDate = staff.AssignedDate,
                ExecutionDate = staff.ExecutionDate,
                InsumedTime = staff.InsumedTime,
                HourCost = staff.HourCost,
                IsModified = staff.IsModified,
                IsDeleted = staff.IsDeleted,
                AutoAssigned = staff.AutoAssigned
            };
        }

        /// <summary>
        /// Staff is sent by id only, and ResourceId becomes the POST Id. ExecutionDate stays null
        /// when unset; otherwise both dates go through MapToDateDto.
        /// </summary>
        public static WorkOrderTaskStaffPostDto MapToPostDto(this WorkOrderTaskStaff staff)
        {
            return new WorkOrderTaskStaffPostDto
            {
                Id = staff.ResourceId,
                Staff = new EntityPostDto
                {
                    Id = staff.StaffId
                },
                AssignedDate = staff.AssignedDate.MapToDateDto(),
                ExecutionDate = staff.ExecutionDate == null ? null : staff.ExecutionDate.Value.MapToDateDto(),
                InsumedTime = staff.InsumedTime,
                HourCost = staff.HourCost,
                IsModified = staff.IsModified,
                IsDeleted = staff.IsDeleted,
                AutoAssigned = staff.AutoAssigned
            };
        }

        /// <summary>
        /// Description is built as last name, a comma, then first name: StaffLastname "Smith" and
        /// StaffName "Jo" give "Smith, Jo".
        /// </summary>
        public static WorkOrderTaskStaffDto MapToDto(this WorkOrderTaskStaff staff)
        {
            return new WorkOrderTaskStaffDto
            {
                ResourceId = staff.ResourceId,
                Staff = new StaffDto
                {
                    Id = staff.StaffId,
                    Names = staff.StaffName,
                    LastName = staff.StaffLastname,
                    Description = staff.StaffLastname + ", " + staff.StaffName,
                    Specialty = new ParameterDto
                    {
                        Id = staff.SpecialtyId,
                        Description = staff.Specialty
                    }
                },
                AssignedDate = staff.AssignedDate,
                ExecutionDate = staff.ExecutionDate,
                InsumedTime = staff.InsumedTime,
                HourCost = staff.HourCost,
                IsModified = staff.IsModified,
                IsDeleted = staff.IsDeleted,
                AutoAssigned = staff.AutoAssigned
            };
        }
    }
}
