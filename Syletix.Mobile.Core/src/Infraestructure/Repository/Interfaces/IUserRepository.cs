using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// The signed-in user.
    /// </summary>
    public interface IUserRepository : IBaseRepository<User>
    {
    }
}
