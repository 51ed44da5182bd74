/*
 * Converts supplies between the server read DTO, the local Supply entity and SupplyDto; neither
 * method checks for null, so the source must be non-null.
 */
using System;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Domain;

using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class SupplyMapping
    {
        /// <summary>
        /// Copies every field one to one, including the AssetId, PartId and TaskId links, which the
        /// entity keeps.
        /// </summary>
        public static Supply MapToDomain(this SupplyGetDto supply)
        {
            return new Supply
            {
                Id = supply.Id,
                Description = supply.Description,
                TypeId = supply.TypeId,
                Type = supply.Type,
                Key = supply.Key,
                PartCode = supply.PartCode,
                IsTool = supply.IsTool,
                CurrentCost = supply.CurrentCost,
                Traceable = supply.Traceable,
                AssetId = supply.AssetId,
                PartId = supply.PartId,
                TaskId = supply.TaskId,
            };
        }

        /// <summary>
        /// Groups TypeId and Type into a ParameterDto. AssetId, PartId and TaskId stay on the
        /// entity and are not part of the DTO.
        /// </summary>
        public static SupplyDto MapToDto(this Supply supply)
        {
            return new SupplyDto
            {
                Id = supply.Id,
                Description = supply.Description,
                Type = new Models.ParameterDto { Id = supply.TypeId, Description = supply.Type},
                Key = supply.Key,
                PartCode = supply.PartCode,
                IsTool = supply.IsTool,
                CurrentCost = supply.CurrentCost,
                Traceable = supply.Traceable,
            };
        }
    }
}
