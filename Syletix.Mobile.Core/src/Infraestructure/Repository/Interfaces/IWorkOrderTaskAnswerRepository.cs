/*
 * Adds WorkOrderTaskAnswer reads and deletions keyed by the parent work-order-task id, plus a bulk
 * delete that spares listed ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IWorkOrderTaskAnswerRepository : IBaseRepository<WorkOrderTaskAnswer>
    {
        Task<List<WorkOrderTaskAnswer>> GetByWorkOrderTaskId(int id);

        Task RemoveByWorkOrderTaskId(int workOrderTaskId);

        /// <summary>
        /// doNotRemove names ids to keep; the specialty, staff and supply repositories declare the
        /// same parameter.
        /// </summary>
        Task RemoveAll(IEnumerable<int> doNotRemove);
    }
}
