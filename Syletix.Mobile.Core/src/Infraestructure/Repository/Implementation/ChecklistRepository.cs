/*
 * Splits checklists by their State value: it lists the ones not yet synchronized and deletes the
 * synchronized ones.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class ChecklistRepository : BaseRepository<Checklist>, IChecklistRepository
    {

        /// <summary>
        /// Returns the query task directly instead of awaiting it, so this method needs no async
        /// state machine.
        /// </summary>
        public Task<List<Checklist>> GetAllUnsynchronized()
        {
            return DbSet().Where(w => w.State != SynchronizationState.Synchronized).ToListAsync();
        }

        public async Task RemoveAllSynchronized()
        {
            await Remove(w => w.State == SynchronizationState.Synchronized);
        }
    }
}
