/*
 * Exposes MobileConfiguration records through IMobileConfigurationRepository using only the data
 * access inherited from BaseRepository, with an empty constructor and no added queries.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class MobileConfigurationRepository : BaseRepository<MobileConfiguration>, IMobileConfigurationRepository
    {
        public MobileConfigurationRepository()
        {
        }
    }
}
