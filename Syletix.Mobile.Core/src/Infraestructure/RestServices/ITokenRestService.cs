/*
 * Posts credentials to /token as a URL-encoded form rather than JSON, with no Authorization
 * header, and deserializes the reply into a TokenDto.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Refit;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface ITokenRestService
    {
        [Post("/token")]
        Task<TokenDto> Login([Body(BodySerializationMethod.UrlEncoded)] SyletixAuthorizationModel auth);
    }
}
