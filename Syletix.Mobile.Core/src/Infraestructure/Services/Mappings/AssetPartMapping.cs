/*
 * Maps asset parts from the service record into the domain AssetPart, and from the domain into the
 * PartDto the app uses.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class AssetPartMapping
    {
        /// <summary>
        /// The service's TraceableAdmits field is stored as Traceable. There is no null check.
        /// </summary>
        public static AssetPart MapToDomain(this AssetPartGetDto part)
        {
            return new AssetPart
            {
                PartId = part.PartId,
                Description = part.Description,
                Key = part.Key,
                AssetId = part.AssetId,
                Traceable = part.TraceableAdmits,
                TypeId = part.TypeId,
                Type = part.Type,
            };
        }

        /// <summary>
        /// PartId becomes Id, and the TypeId and Type pair is wrapped in a ParameterDto. The asset
        /// id is not carried over.
        /// </summary>
        public static PartDto MapToDto(this AssetPart part)
        {
            return new PartDto
            {
                Id = part.PartId,
                Description = part.Description,
                Key = part.Key,
                Traceable = part.Traceable,
                Type = new Models.ParameterDto
                {
                    Id = part.TypeId,
                    Description = part.Type,
                }
            };
        }
    }
}
