/*
 * Refit contract for the user endpoints of the mobile v2 API; Refit turns each attributed method
 * into an HTTP call. The id argument fills the {id} route segment through AliasAs, and the token
 * argument is sent as the Authorization header.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using Refit;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface IUserRestService
    {
        [Get("/api/mobile/v2/users/login/{id}")]
        Task<UserGetDto> Login([Header("Authorization")] string token, [AliasAs("id")] int id);

        [Get("/api/mobile/v2/users/{id}")]
        Task<UserGetDto> Get([Header("Authorization")] string token, [AliasAs("id")] int id);

        [Get("/api/mobile/v2/users/logout/{id}")]
        Task<bool> Logout([Header("Authorization")] string token, [AliasAs("id")] int id);

        /// <summary>
        /// The only call here without an Authorization header; the new user is sent as the request
        /// body.
        /// </summary>
        [Post("/api/mobile/v2/users/claims/register")]
        Task<MessageResultDto> Register([Body] NewUserPostDto user);

        [Post("/api/mobile/v2/users/register-token")]
        Task<bool> RegisterPushNotificationToken([Header("Authorization")] string token, string pushNotificationToken);
    }
}
