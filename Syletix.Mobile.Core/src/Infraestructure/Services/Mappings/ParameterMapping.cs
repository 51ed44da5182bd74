/*
 * Converts parameter records from the server GET DTO to the stored record and from the record to
 * the view DTO. The GET DTO's Type and TypeId are stored as two flat columns, and MapToDto joins
 * them back into a ParameterTypeDto. Parameter1 to Parameter5 and IsDefault pass through both
 * directions unchanged.
 */
using System;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    /// <summary>
    /// Null input gives null. The record keeps the type as a flat Id and Description.
    /// </summary>
    public static class ParameterMapping
    {
        public static Parameter MapToDomain (this ParameterGetDto param)
        {
            if (param == null)
                return null;

            return new Parameter
            {
                Id=param.Id,
                Type=param.Type,
                TypeId=param.TypeId,
                Description=param.Description,
                Parameter1=param.Parameter1,
                Parameter2=param.Parameter2,
                Parameter3=param.Parameter3,
                Parameter4=param.Parameter4,
                Parameter5=param.Parameter5,
                IsDefault=param.IsDefault
            };
        }

        /// <summary>
        /// The type is rebuilt as a nested DTO.
        /// </summary>
        public static ParameterDto MapToDto (this Parameter param)
        {
            if (param == null)
                return null;

            // Type is always a new ParameterTypeDto, even when the stored Type text is null, so a
            // non-null record never yields a null Type.
            return new ParameterDto
            {
                Id = param.Id,
                Description = param.Description,
                Type = new ParameterTypeDto { Id = param.TypeId, Description = param.Type },
                Parameter1 = param.Parameter1,
                Parameter2 = param.Parameter2,
                Parameter3 = param.Parameter3,
                Parameter4 = param.Parameter4,
                Parameter5=param.Parameter5,
                IsDefault=param.IsDefault
            };
        }
    }
}
