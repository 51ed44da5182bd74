/*
 * Same optional-credential GetToken as IBaseService, offered without the other sync members.
 */
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ITokenService
    {
        Task<string> GetToken(string username = null, string password = null);
    }
}
