/*
 * Adds WorkOrderTaskSupply reads and deletions keyed by the parent work-order-task id, plus a bulk
 * delete that spares the listed ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IWorkOrderTaskSupplyRepository : IBaseRepository<WorkOrderTaskSupply>
    {
        Task<List<WorkOrderTaskSupply>> GetByWorkOrderTaskId(int workOrderTaskId);

        Task RemoveByWorkOrderTaskId(int workOrderTaskId);

        Task RemoveAll(IEnumerable<int> doNotRemove);
    }
}
