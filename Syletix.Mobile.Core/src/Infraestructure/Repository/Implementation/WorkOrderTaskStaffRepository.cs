/*
 * Reads and deletes staff assignments of work order tasks, per task or per task and staff pair,
 * plus a bulk delete that keeps the rows of listed task ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class WorkOrderTaskStaffRepository : BaseRepository<WorkOrderTaskStaff>, IWorkOrderTaskStaffRepository
    {
        public WorkOrderTaskStaffRepository()
        {
        }

        public async Task<List<WorkOrderTaskStaff>> GetByWorkOrderTaskId(int workOrderTaskId)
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
        /// Removes only that staff member's assignment on the task, leaving other staff on the same
        /// task.
        /// </summary>
        public async Task RemoveByWorkOrderTaskIdAndStaffId(int workOrderTaskId, int staffId)
        {
            await Remove(x => x.WorkOrderTaskId == workOrderTaskId && x.StaffId == staffId);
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
                    // WorkOrderTaskStaff WHERE WorkOrderTaskId NOT IN (3,7).
                    _db.Execute($"DELETE FROM WorkOrderTaskStaff WHERE WorkOrderTaskId NOT IN ({string.Join(",", doNotRemove.Select(x => x.ToString()))})");
                });
            }
            else
            {
                // With no ids to keep, the parameterless inherited RemoveAll runs instead of an
                // empty NOT IN list.
                await RemoveAll();
            }
        }

        /// <summary>
        /// Returns null when that staff member has no row for the task; with several matches, the
        /// first the query yields.
        /// </summary>
        public async Task<WorkOrderTaskStaff> GetByWorkOrderTaskIdAndStaffId(int workOrderTaskId, int staffId)
        {
            return await DbSet().Where(x => x.WorkOrderTaskId == workOrderTaskId && x.StaffId == staffId).FirstOrDefaultAsync();
        }
    }
}
