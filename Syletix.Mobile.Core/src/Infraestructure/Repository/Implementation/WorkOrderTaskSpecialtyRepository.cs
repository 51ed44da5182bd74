/*
 * Reads and deletes WorkOrderTaskSpecialty rows by their WorkOrderTaskId, including a bulk delete
 * that keeps only the rows of listed task ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class WorkOrderTaskSpecialtyRepository : BaseRepository<WorkOrderTaskSpecialty>, IWorkOrderTaskSpecialtyRepository
    {
        public WorkOrderTaskSpecialtyRepository()
        {
        }

        public async Task<List<WorkOrderTaskSpecialty>> GetByWorkOrderTaskId(int workOrderTaskId)
        {
            return await DbSet()
                .Where(x => x.WorkOrderTaskId == workOrderTaskId)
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
                    // WorkOrderTaskSpecialty WHERE WorkOrderTaskId NOT IN (3,7).
                    _db.Execute($"DELETE FROM WorkOrderTaskSpecialty WHERE WorkOrderTaskId NOT IN ({string.Join(",", doNotRemove.Select(x => x.ToString()))})");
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
