/*
 * Exposes Location records through ILocationRepository using only the data access inherited from
 * BaseRepository; it adds no queries.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class LocationRepository : BaseRepository<Location>, ILocationRepository
    {
        public LocationRepository()
        {
        }
    }
}
