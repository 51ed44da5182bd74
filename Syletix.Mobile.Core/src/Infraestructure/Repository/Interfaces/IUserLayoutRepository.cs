using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Layouts the signed-in user may see.
    /// </summary>
    public interface IUserLayoutRepository : IBaseRepository<UserLayout>
    {
    }
}
