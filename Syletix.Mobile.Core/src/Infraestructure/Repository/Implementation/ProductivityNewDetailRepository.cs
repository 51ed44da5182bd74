/*
 * Queries and deletes ProductivityNewDetail rows either by their parent ProductivityNewId or by
 * synchronization state, using the inherited DbSet and Remove helpers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class ProductivityNewDetailRepository : BaseRepository<ProductivityNewDetail>, IProductivityNewDetailRepository
    {
        /// <summary>
        /// Returns the query task directly without awaiting it; an unknown id yields an empty list.
        /// </summary>
        public Task<List<ProductivityNewDetail>> GetAllByProductivityNewId(int productivityNewId)
        {
            return DbSet()
                .Where(x => x.ProductivityNewId == productivityNewId)
                .ToListAsync();
        }

        /// <summary>
        /// Deletes only rows whose State is Synchronized, leaving rows in any other state in place.
        /// </summary>
        public async Task RemoveAllSynchronized()
        {
            await Remove(w => w.State == SynchronizationState.Synchronized);
        }

        public async Task RemoveByProductivityNewId(int productivityNewId)
        {
            await Remove(x => x.ProductivityNewId == productivityNewId);
        }
    }
}
