/*
 * Pairs a SystemParameter key with an enabled flag and a string value.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class SystemConfigurationDto
    {
        public SystemParameter Id {  get; set; }

        public bool Enabled { get; set; }

        public string Value { get; set; }
    }
}
