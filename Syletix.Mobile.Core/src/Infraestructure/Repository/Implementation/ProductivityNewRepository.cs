/*
 * Selects ProductivityNew rows not yet synchronized and deletes those already synchronized, so the
 * two methods split the table by State.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class ProductivityNewRepository : BaseRepository<ProductivityNew>, IProductivityNewRepository
    {
        public ProductivityNewRepository()
        {
        }

        /// <summary>
        /// Any State value other than Synchronized is included, so the result is exactly the set
        /// that RemoveAllSynchronized leaves behind.
        /// </summary>
        public Task<List<ProductivityNew>> GetAllUnsynchronized()
        {
            return DbSet()
                .Where(w => w.State != SynchronizationState.Synchronized)
                .ToListAsync();
        }

        public async Task RemoveAllSynchronized()
        {
            await Remove(w => w.State == SynchronizationState.Synchronized);
        }
    }
}
