/*
 * Converts traceable records, each a serial tied to a supply, between the server read DTO, the
 * local Traceable entity and TraceableDto; neither method checks for null.
 */
using System;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Domain;

using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class TraceableMapping
    {
        /// <summary>
        /// Renames fields on the way in: the DTO's Supply text becomes Description, and TypeId and
        /// Type become SupplyTypeId and SupplyType.
        /// </summary>
        public static Traceable MapToDomain(this TraceableGetDto traceable)
        {
            return new Traceable
            {
                TraceableId = traceable.TraceableId,
                SupplyId = traceable.SupplyId,
                Description = traceable.Supply,
                AssetId = traceable.AssetId,
                PartId = traceable.PartId,
                SupplyKey = traceable.SupplyKey,
                Serial = traceable.Serial,
                SupplyTypeId = traceable.TypeId,
                SupplyType = traceable.Type
            };
        }

        /// <summary>
        /// The DTO uses TraceableId as its Id and nests a SupplyDto that holds only description,
        /// key and type. SupplyId, AssetId and PartId are left out, so the nested supply's Id is
        /// never set.
        /// </summary>
        public static TraceableDto MapToDto(this Traceable traceable)
        {
            return new TraceableDto
            {
                Id = traceable.TraceableId,
                Supply = new SupplyDto { 
                    Description = traceable.Description,
                    Key = traceable.SupplyKey,
                    Type = new Models.ParameterDto { Id = traceable.SupplyTypeId, Description = traceable.SupplyType}
                },
                Serial = traceable.Serial,
            };
        }
    }
}
