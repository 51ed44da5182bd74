/*
 * Sends one DeviceAuthorizationDto as an authorization request; nothing is returned to the caller.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IDeviceAuthorizationService : IBaseService
    {
        Task SendAuthorizationRequest(DeviceAuthorizationDto deviceAuthorization);
    }
}
