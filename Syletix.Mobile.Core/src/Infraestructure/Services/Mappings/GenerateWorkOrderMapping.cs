/*
 * Converts work-order generation requests between the GenerateWorkOrderDto view model and the
 * GenerateWorkOrder domain entity. The DTO's Id maps to the entity's Guid field and back.
 */
using System;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Domain;


namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class GenerateWorkOrderMapping
    {
        /// <summary>
        /// New entities are always marked Synchronized, whatever the source of the DTO.
        /// </summary>
        public static GenerateWorkOrder MapToDomain(this GenerateWorkOrderDto generate) 
        {
            return new GenerateWorkOrder
            {
                Guid = generate.Id,
                GroupId = generate.GroupId,
                TasksGroupId = generate.TasksGroupId,
                Internal = generate.Internal,
                SupplierId = generate.SupplierId,
                State = SynchronizationState.Synchronized
            };
        }

        /// <summary>
        /// The entity's synchronization State is not carried into the DTO.
        /// </summary>
        public static GenerateWorkOrderDto MapToDto(this GenerateWorkOrder generate) 
        {
            return new GenerateWorkOrderDto
            {
                Id = generate.Guid,
                GroupId = generate.GroupId,
                TasksGroupId = generate.TasksGroupId,
                Internal = generate.Internal,
                SupplierId = generate.SupplierId
            };
        }
    }
}
