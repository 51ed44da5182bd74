/*
 * Sends a device authorization request to the server through a REST client from the base service.
 */
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class DeviceAuthorizationService : BaseService, IDeviceAuthorizationService
    {
        #region Constructor
        public DeviceAuthorizationService()
        {

        }
        #endregion

        /// <summary>
        /// Unlike the other service calls here, this fetches and passes no token and uses no
        /// ExecuteService wrapper, so failures reach the caller as thrown.
        /// </summary>
        public async Task SendAuthorizationRequest(DeviceAuthorizationDto deviceAuthorization)
        {
            var client = BuildRestClientService<IAuthorizationDeviceRestService>();

            await client.SendAuthorizationRequest(deviceAuthorization);
        }
    }
}
