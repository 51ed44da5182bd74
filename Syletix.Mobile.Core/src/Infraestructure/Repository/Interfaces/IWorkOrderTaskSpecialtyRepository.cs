/*
 * Adds WorkOrderTaskSpecialty reads and deletions keyed by the parent work-order-task id, plus a
 * bulk delete that spares the ids passed in.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IWorkOrderTaskSpecialtyRepository : IBaseRepository<WorkOrderTaskSpecialty>
    {
        Task<List<WorkOrderTaskSpecialty>> GetByWorkOrderTaskId(int workOrderTaskId);

        Task RemoveByWorkOrderTaskId(int workOrderTaskId);

        /// <summary>
        /// Passing the ids of rows that must survive lets the caller keep them while clearing
        /// everything else.
        /// </summary>
        Task RemoveAll(IEnumerable<int> doNotRemove);
    }
}
