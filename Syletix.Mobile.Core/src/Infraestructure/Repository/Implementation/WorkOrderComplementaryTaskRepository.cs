/*
 * Reads and deletes complementary tasks of work orders, by parent work order or by synchronization
 * state; the work-order read can hide tasks that are already realized.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class WorkOrderComplementaryTaskRepository : BaseRepository<WorkOrderComplementaryTask>, IWorkOrderComplementaryTaskRepository
    {
        public WorkOrderComplementaryTaskRepository()
        {
        }

        /// <summary>
        /// Filters on WorkOrderId in SQL, then on Realized in memory: finalized true keeps every
        /// task, false keeps only tasks whose Realized has no value.
        /// </summary>
        public async Task<List<WorkOrderComplementaryTask>> GetByWorkOrderId(int workOrderId, bool finalized)
        {
            return (await DbSet()
                .Where(x => x.WorkOrderId == workOrderId)
                .ToListAsync()).Where(x => finalized || !finalized && !x.Realized.HasValue)
                .ToList();
        }

        /// <summary>
        /// Any State other than Synchronized is returned, the complement of what
        /// RemoveAllSynchronized deletes.
        /// </summary>
        public async Task<List<WorkOrderComplementaryTask>> GetAllUnsynchronized()
        {
            return await DbSet()
                .Where(w => w.State != SynchronizationState.Synchronized)
                .ToListAsync();
        }

        public async Task RemoveAllSynchronized()
        {
            await Remove(w => w.State == SynchronizationState.Synchronized);
        }

        /// <summary>
        /// Deletes every complementary task of the work order regardless of its State.
        /// </summary>
        public async Task RemoveByWorkOrderId(int workOrderId)
        {
            await Remove(w => w.WorkOrderId == workOrderId);
        }
    }
}
