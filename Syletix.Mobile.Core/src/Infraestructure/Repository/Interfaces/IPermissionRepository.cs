using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Permissions of the signed-in user.
    /// </summary>
    public interface IPermissionRepository : IBaseRepository<Permission>
    {
    }
}
