/*
 * A Refit client that uploads a DiagnosticDto as the JSON request body, with the given string as
 * the Authorization header.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.RestInterfaces
{
    using Syletix.Mobile.Core.Infraestructure.Services.Models;
    using Refit;

    public interface IDiagnosticsRestService
    {
        /// <summary>
        /// Returns the raw HttpResponseMessage, so the caller reads its status.
        /// </summary>
        [Post("/api/mobile/v2/diagnostics/upload")]
        Task<HttpResponseMessage> Upload([Header("Authorization")] string authorization,
            [Body]DiagnosticDto file);
    }
}
