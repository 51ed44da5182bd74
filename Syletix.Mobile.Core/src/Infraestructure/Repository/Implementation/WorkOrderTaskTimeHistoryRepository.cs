using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    /// <summary>
    /// Time records of work order tasks; a running one (IsRunning) is a timer not stopped yet.
    /// </summary>
    public class WorkOrderTaskTimeHistoryRepository : BaseRepository<WorkOrderTaskTimeHistory>, IWorkOrderTaskTimeHistoryRepository
    {
        public Task<List<WorkOrderTaskTimeHistory>> GetByWorkOrderTaskId(int id)
        {
            return DbSet().Where(h => h.WorkOrderTaskId == id).ToListAsync();
        }

        public Task<List<WorkOrderTaskTimeHistory>> GetAllNotRunning()
        {
            return DbSet().Where(h => !h.IsRunning).ToListAsync();
        }

        public Task<List<WorkOrderTaskTimeHistory>> GetAllRunning()
        {
            return DbSet().Where(h => h.IsRunning).ToListAsync();
        }

        public async Task<bool> HasRunningTasks()
        {
            return await Count(h => h.IsRunning) > 0;
        }

        /// <summary>
        /// The task ids go to SQLite as parameters; an empty list keeps no task.
        /// </summary>
        public async Task RemoveAllNotRunning(IEnumerable<int> doNotRemove)
        {
            var keep = doNotRemove.ToList();
            await Remove(h => !h.IsRunning && !keep.Contains(h.WorkOrderTaskId));
        }

        public async Task RemoveByWorkOrderTaskId(int id)
        {
            await Remove(h => h.WorkOrderTaskId == id);
        }
    }
}
