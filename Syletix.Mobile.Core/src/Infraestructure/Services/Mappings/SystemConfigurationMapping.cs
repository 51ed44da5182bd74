/*
 * Converts system settings between the server read DTO, the local SystemConfiguration entity and
 * SystemConfigurationDto; neither method checks for null.
 */
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Domain;

using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class SystemConfigurationMapping
    {
        /// <summary>
        /// The entity Id is taken from SystemParameterId, so a setting is identified by its
        /// parameter.
        /// </summary>
        public static SystemConfiguration MapToDomain(this SystemConfigurationGetDto systemConfiguration)
        {
            return new SystemConfiguration
            {
                Id = systemConfiguration.SystemParameterId,
                Enabled = systemConfiguration.Enabled,
                Value = systemConfiguration.Value,
            };
        }

        /// <summary>
        /// The int Id is cast back to the SystemParameter enum; the cast accepts any int, even one
        /// with no named member.
        /// </summary>
        public static SystemConfigurationDto MapToDto(this SystemConfiguration systemConfiguration)
        {
            return new SystemConfigurationDto
            {
                Id = (SystemParameter)systemConfiguration.Id,
                Enabled = systemConfiguration.Enabled,
                Value = systemConfiguration.Value,
            };
        }
    }
}
