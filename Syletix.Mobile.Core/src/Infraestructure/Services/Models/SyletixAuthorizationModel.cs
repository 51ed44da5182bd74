/*
 * Holds token request fields whose Refit AliasAs attributes set the wire names grant_type,
 * username, password and device_id when sent as a form body.
 */
using Refit;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class SyletixAuthorizationModel
    {
        [AliasAs("grant_type")]
        public string GrantType { get; set; }

        [AliasAs("username")]
        public string UserName { get; set; }

        [AliasAs("password")]
        public string Password { get; set; }

        [AliasAs("device_id")]
        public string DeviceId { get; set; }
    }
}
