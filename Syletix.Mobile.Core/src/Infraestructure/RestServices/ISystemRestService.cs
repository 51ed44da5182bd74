/*
 * Declares one GET without an Authorization header that returns the raw HttpResponseMessage, so
 * the caller reads its status and content itself.
 */
using Refit;
using System.Net.Http;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface ISystemRestService
    {
        [Get("/api/mobile/v2/system/get-mobile-version")]
        Task<HttpResponseMessage> GetMobileVersion();
    }
}
