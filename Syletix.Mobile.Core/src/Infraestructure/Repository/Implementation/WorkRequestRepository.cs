using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    /// <summary>
    /// Rows marked Deleted wait here for the next sync and are left out of both lists.
    /// </summary>
    public class WorkRequestRepository : BaseRepository<WorkRequest>, IWorkRequestRepository
    {
        /// <summary>
        /// Any state other than Synchronized counts as pending.
        /// </summary>
        public Task<List<WorkRequest>> GetAllUnsynchronized()
        {
            return DbSet().Where(w => w.State != SynchronizationState.Synchronized).ToListAsync();
        }

        /// <summary>
        /// Every request not refused: authorized, or with no decision (pending or not needing one).
        /// </summary>
        public Task<List<WorkRequest>> GetAllAuthorized()
        {
            return DbSet()
                .Where(w => w.State != SynchronizationState.Deleted && (w.Authorize == null || w.Authorize == true))
                .ToListAsync();
        }

        /// <summary>
        /// The same rule as the list row's ToAuthorize: the user may decide, no decision yet and no
        /// work order.
        /// </summary>
        public Task<List<WorkRequest>> GetAllToAuthorize()
        {
            return DbSet()
                .Where(w => w.State != SynchronizationState.Deleted && w.CanAuthorize && w.Authorize == null && w.WorkOrderId == null)
                .ToListAsync();
        }

        public async Task RemoveAllSynchronized()
        {
            await Remove(w => w.State == SynchronizationState.Synchronized);
        }
    }
}
