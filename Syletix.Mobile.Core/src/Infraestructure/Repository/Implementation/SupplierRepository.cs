/*
 * Lists every Supplier row ordered by Description, on top of the data access inherited from
 * BaseRepository.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Linq;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class SupplierRepository : BaseRepository<Supplier>, ISupplierRepository
    {
        public SupplierRepository()
        {
        }

        /// <summary>
        /// Returns the query task unawaited; callers get the whole table sorted ascending by
        /// Description.
        /// </summary>
        public Task<List<Supplier>> GetAll()
        {
            return DbSet()
                .OrderBy(o => o.Description)
                .ToListAsync();
        }
    }
}
