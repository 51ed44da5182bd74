/*
 * Queries answers by TaskId and clears the answers whose State is Synchronized.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class AnswerByTaskRepository : BaseRepository<AnswerByTask>, IAnswerByTaskRepository
    {
        /// <summary>
        /// The results are sorted by Answer, so callers get a stable order.
        /// </summary>
        public async Task<List<AnswerByTask>> GetByTaskId(int taskId)
        {
            return await DbSet().Where(w => w.TaskId == taskId)
                .OrderBy(o => o.Answer)
                .ToListAsync();
        }

        public async Task RemoveAllSynchronized()
        {
            // Deletes only rows in the Synchronized state, so rows in any other state stay.
            await this.Remove(w => w.State == SynchronizationState.Synchronized);
        }

        public async Task<bool> HasAnswers(int taskId)
        {
            // Returns true when at least one answer has this TaskId. It fetches the first match
            // and compares it with null instead of counting rows.
            return await DbSet().FirstOrDefaultAsync(a => a.TaskId == taskId) != null;
        }
    }
}
