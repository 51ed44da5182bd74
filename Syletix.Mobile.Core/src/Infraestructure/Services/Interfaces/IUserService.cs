/*
 * Session and account operations: login, sync with credentials, logout, current user, domain and
 * flags, and registration against a given URL.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IUserService : IBaseService
    {
        Task Login(string username, string password);

        Task Sync(string username, string password, bool forceSync);

        Task<UserDto> Get();

        Task<DomainDto> GetDomain(string domainKey);

        Task<FlagDto> GetFlags();

        Task Logout();

        Task Register(NewUserDto user, string url);

        /// <summary>
        /// Obsolete and parameterless, unlike the REST call of the same name, which takes both the
        /// auth token and the push token.
        /// </summary>
        [System.Obsolete]
        Task RegisterPushNotificationToken();
    }
}
