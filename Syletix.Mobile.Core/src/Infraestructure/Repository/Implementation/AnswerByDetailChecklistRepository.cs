/*
 * Reads checklist detail answers through DbSet and deletes them in bulk. The selective delete runs
 * as raw SQL inside a transaction on _db.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class AnswerByDetailChecklistRepository : BaseRepository<ChecklistDetailAnswer>, IAnswerByDetailChecklistRepository
    {
        /// <summary>
        /// Returns the answers for one checklist detail, sorted by Answer. ConfigureAwait(false)
        /// means the continuation does not need the caller's context.
        /// </summary>
        public async Task<List<ChecklistDetailAnswer>> GetAllByDetailId(int id)
        {
            return await DbSet().Where(w => w.ChecklistDetailId == id)
                .OrderBy(o => o.Answer)
                .ToListAsync().ConfigureAwait(false);
        }

        public async Task RemoveAll(IEnumerable<int> doNotRemove)
        {
            // An empty keep-list goes to the parameterless RemoveAll. Otherwise the ids are joined
            // into a NOT IN list: the ids {3,7} give NOT IN (3,7), which deletes the answers of
            // every other detail.
            if (doNotRemove.Count() > 0)
                await _db.RunInTransactionAsync(_db => _db.Execute($"DELETE FROM ChecklistDetailAnswer WHERE ChecklistDetailId NOT IN ({string.Join(",", doNotRemove.Select(x => x.ToString()))})"));
            else
                await RemoveAll();
        }
    }
}
