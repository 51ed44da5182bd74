/*
 * Converts permissions between the server's read DTO, the local Permission entity and the outgoing
 * PermissionDto, as extension methods that return null for null input.
 */
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Domain;

using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class PermissionMapping
    {
        /// <summary>
        /// The entity Id is taken from OptionId, so each permission is identified by its menu
        /// option; the DTO has no description, so Description gets a fixed value.
        /// </summary>
        public static Permission MapToDomain(this PermissionGetDto permission)
        {
            if (permission == null)
            {
                return null;
            }

            return new Permission
            {
                Id = permission.OptionId,
                Create = permission.Create,
                View = permission.View,
                Edit = permission.Edit,
                Delete = permission.Delete,
                Description = "",
                OptionId = permission.OptionId,
            };
        }

        /// <summary>
        /// The stored integer option is cast back to OptionMenu; a C# enum cast accepts any int, so
        /// an id with no named member still passes through.
        /// </summary>
        public static PermissionDto MapToDto(this Permission permission)
        {
            if (permission == null)
            {
                return null;
            }

            return new PermissionDto
            {
                Id = permission.Id,
                Create = permission.Create,
                View = permission.View,
                Edit = permission.Edit,
                Delete = permission.Delete,
                OptionId = (OptionMenu)permission.OptionId,
            };
        }

    }
}
