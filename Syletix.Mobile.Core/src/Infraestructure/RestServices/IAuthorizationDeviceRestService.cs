/*
 * Refit interface with one POST that sends a DeviceAuthorizationDto body to the mobile
 * authorization endpoint.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Refit;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface IAuthorizationDeviceRestService
    {
        /// <summary>
        /// Unlike the checklist and entities calls, it takes no Authorization header and returns no
        /// body.
        /// </summary>
        [Post("/api/mobile/v2/authorization")]
        Task SendAuthorizationRequest([Body] DeviceAuthorizationDto deviceAuthorization);
    }
}
