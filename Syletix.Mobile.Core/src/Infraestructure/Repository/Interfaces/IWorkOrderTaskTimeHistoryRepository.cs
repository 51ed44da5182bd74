/*
 * Adds WorkOrderTaskTimeHistory queries that separate running entries from stopped ones, a
 * presence check for running tasks, and deletions by parent task id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IWorkOrderTaskTimeHistoryRepository : IBaseRepository<WorkOrderTaskTimeHistory>
    {
        Task<List<WorkOrderTaskTimeHistory>> GetByWorkOrderTaskId(int id);

        /// <summary>
        /// The two parameterless lists split the history by running state.
        /// </summary>
        Task<List<WorkOrderTaskTimeHistory>> GetAllNotRunning();
        Task<List<WorkOrderTaskTimeHistory>> GetAllRunning();

        /// <summary>
        /// Indica si existe alguna tarea en ejecución
        /// </summary>
        Task<bool> HasRunningTasks();

        /// <summary>
        /// Only entries that are not running are candidates for deletion, and doNotRemove spares
        /// further ids among them.
        /// </summary>
        Task RemoveAllNotRunning(IEnumerable<int> doNotRemove);

        Task RemoveByWorkOrderTaskId(int id);
    }
}
