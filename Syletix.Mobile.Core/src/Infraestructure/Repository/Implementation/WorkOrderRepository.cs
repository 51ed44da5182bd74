/*
 * Selects WorkOrder rows not yet synchronized and deletes those already synchronized, so the two
 * methods split the table by State.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class WorkOrderRepository : BaseRepository<WorkOrder>, IWorkOrderRepository
    {
        public WorkOrderRepository()
        {
        }

        /// <summary>
        /// Returns every WorkOrder whose State is anything but Synchronized, exactly the rows
        /// RemoveAllSynchronized would keep.
        /// </summary>
        public Task<List<WorkOrder>> GetAllUnsynchronized()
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
