/*
 * Exposes UserLayout records through IUserLayoutRepository using only the data access inherited
 * from BaseRepository; it adds no queries.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class UserLayoutRepository : BaseRepository<UserLayout>, IUserLayoutRepository
    {
        public UserLayoutRepository()
        {
        }
    }
}
