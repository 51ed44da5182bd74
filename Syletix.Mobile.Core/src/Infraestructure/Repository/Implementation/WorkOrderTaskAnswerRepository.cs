/*
 * Reads and deletes WorkOrderTaskAnswer rows by their WorkOrderTaskId, including a bulk delete
 * that keeps only the answers of listed task ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using SQLite;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class WorkOrderTaskAnswerRepository : BaseRepository<WorkOrderTaskAnswer>, IWorkOrderTaskAnswerRepository
    {
        public async Task<List<WorkOrderTaskAnswer>> GetByWorkOrderTaskId(int id)
        {
            return await DbSet()
                .Where(x => x.WorkOrderTaskId == id)
                .ToListAsync();
        }

        public async Task RemoveByWorkOrderTaskId(int workOrderTaskId)
        {
            await Remove(x => x.WorkOrderTaskId == workOrderTaskId);
        }

        /// <summary>
        /// doNotRemove is enumerated twice, once to count it and once to build the id list.
        /// </summary>
        public async Task RemoveAll(IEnumerable<int> doNotRemove)
        {
            if (doNotRemove.Count() > 0)
            {
                await _db.RunInTransactionAsync(_db =>
                {
                    // Task ids are joined into the SQL text; for example {3, 7} gives DELETE FROM
                    // WorkOrderTaskAnswer WHERE WorkOrderTaskId NOT IN (3,7).
                    _db.Execute($"DELETE FROM WorkOrderTaskAnswer WHERE WorkOrderTaskId NOT IN ({string.Join(",", doNotRemove.Select(x => x.ToString()))})");
                });
            }
            else
            {
                // With no ids to keep, the parameterless inherited RemoveAll runs instead of an
                // empty NOT IN list.
                await RemoveAll();
            }
        }
    }
}
