/*
 * Converts work-order-task specialty requirements between the shared resource GET DTO, the domain
 * WorkOrderTaskSpecialty and two outbound shapes: a POST DTO, and a Dto that nests a ParameterDto.
 * Both MapToDomain overloads produce the same domain object. The Dto overload takes the owning
 * task id as an argument because that Dto carries none, while the GET DTO supplies the id itself.
 * Only the specialty id, amount and expected time go into the POST DTO.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class WorkOrderTaskSpecialtyMapping
    {
        /// <summary>
        /// On the shared resource DTO, EntityId holds the specialty id and Entity holds its name.
        /// EntityId, Amount and ExpectedTime are read through .Value, so they must be present.
        /// Amount is narrowed to int by the explicit cast.
        /// </summary>
        public static WorkOrderTaskSpecialty MapToDomain(this WorkOrderTaskResourceGetDto specialty)
        {
            return new WorkOrderTaskSpecialty
            {
                WorkOrderTaskId = specialty.WorkOrderTaskId,
                SpecialtyId = specialty.EntityId.Value,
                Specialty = specialty.Entity,
                Amount = (int)specialty.Amount.Value,
                ExpectedTime = specialty.ExpectedTime.Value
            };
        }

        public static WorkOrderTaskSpecialty MapToDomain(this WorkOrderTaskSpecialtyDto specialty, int workOrderTaskId)
        {
            return new WorkOrderTaskSpecialty
            {
                WorkOrderTaskId = workOrderTaskId,
                SpecialtyId = specialty.Specialty.Id,
                Specialty = specialty.Specialty.Description,
                Amount = specialty.Amount,
                ExpectedTime = specialty.ExpectedTime
            };
        }

        public static WorkOrderTaskSpecialtyPostDto MapToPostDto(this WorkOrderTaskSpecialty specialty)
        {
            return new WorkOrderTaskSpecialtyPostDto
            {
                Specialty = new EntityPostDto
                {
                    Id = specialty.SpecialtyId
                },
                Amount = specialty.Amount,
                ExpectedTime = specialty.ExpectedTime,
            };
        }

        public static WorkOrderTaskSpecialtyDto MapToDto(this WorkOrderTaskSpecialty specialty)
        {
            return new WorkOrderTaskSpecialtyDto
            {
                Specialty = new ParameterDto
                {
                    Id = specialty.SpecialtyId,
                    Description = specialty.Specialty
                },
                Amount = specialty.Amount,
                ExpectedTime = specialty.ExpectedTime,
            };
        }
    }
}
