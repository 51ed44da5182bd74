using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// The last position sent to the server.
    /// </summary>
    public interface ILocationRepository : IBaseRepository<Location>
    {
    }
}
