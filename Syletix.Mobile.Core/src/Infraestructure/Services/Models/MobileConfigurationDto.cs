/*
 * Pairs an OptionMobile key with its string value; UserDto.GetMobileOption looks these up by key.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class MobileConfigurationDto
    {
        public OptionMobile OptionId { get; set; }

        public string Value { get; set; }
    }
}
