/*
 * Serves WorkOrderTask rows by work order, by asset or by synchronization state, and deletes them
 * by work order or once synchronized.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class WorkOrderTaskRepository : BaseRepository<WorkOrderTask>, IWorkOrderTaskRepository
    {
        public WorkOrderTaskRepository()
        {
        }

        /// <summary>
        /// Any State other than Synchronized is returned, the complement of what
        /// RemoveAllSynchronized deletes.
        /// </summary>
        public Task<List<WorkOrderTask>> GetAllUnsynchronized()
        {
            return DbSet()
                .Where(w => w.State != SynchronizationState.Synchronized)
                .ToListAsync();
        }

        public async Task RemoveAllSynchronized()
        {
            await Remove(w => w.State == SynchronizationState.Synchronized);
        }

        /// <summary>
        /// Removes the work order's tasks in any State.
        /// </summary>
        public async Task RemoveByWorkOrderId(int workOrderId)
        {
            await Remove(w => w.WorkOrderId == workOrderId);
        }

        /// <summary>
        /// Returns all tasks of the work order; an id with no tasks gives an empty list.
        /// </summary>
        public async Task<List<WorkOrderTask>> GetByWorkOrderId(int workOrderId, bool finalized)
        {
            return await DbSet()
                .Where(x => x.WorkOrderId == workOrderId)
                .ToListAsync();
        }

        /// <summary>
        /// Loads the matching tasks, then projects WorkOrderId in memory and keeps duplicates:
        /// tasks under work orders 5, 5 and 9 give [5, 5, 9].
        /// </summary>
        public async Task<IList<int>> GetWorkOrderIdByAssetId(int assetId)
        {
            return (await DbSet()
                .Where(w => w.AssetId == assetId)
                .ToListAsync()).Select(w => w.WorkOrderId).ToList();
        }
    }
}
