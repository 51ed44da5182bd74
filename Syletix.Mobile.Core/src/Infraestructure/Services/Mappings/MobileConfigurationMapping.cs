/*
 * Converts mobile configuration options between the server GET payload, the MobileConfiguration
 * domain entity and its view model. Null passes through as null in both directions.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class MobileConfigurationMapping
    {
        /// <summary>
        /// The payload's OptionId becomes the entity's Id, and Value is copied unchanged.
        /// </summary>
        public static MobileConfiguration MapToDomain(this MobileConfigurationGetDto conf)
        {
            if (conf == null)
                return null;

            return new MobileConfiguration
            {
                Id=conf.OptionId,
                Value=conf.Value
            };
        }

        /// <summary>
        /// Id is cast to OptionMobile without checking that it names a defined member.
        /// </summary>
        public static MobileConfigurationDto MapToDto(this MobileConfiguration conf)
        {
            if (conf == null)
                return null;

            return new MobileConfigurationDto
            {
                Value = conf.Value,
                OptionId =(OptionMobile)conf.Id
            };
        }
    }
}
