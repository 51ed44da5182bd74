/*
 * Adds WorkOrderTaskStaff reads and deletions keyed by the parent work-order-task id, narrowed
 * further by staff id where one assignment is meant.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IWorkOrderTaskStaffRepository : IBaseRepository<WorkOrderTaskStaff>
    {
        Task<List<WorkOrderTaskStaff>> GetByWorkOrderTaskId(int workOrderTaskId);

        Task RemoveByWorkOrderTaskId(int workOrderTaskId);

        /// <summary>
        /// Deletes a single staff member from one task, where RemoveByWorkOrderTaskId clears every
        /// staff row of that task.
        /// </summary>
        Task RemoveByWorkOrderTaskIdAndStaffId(int workOrderTaskId, int staffId);

        Task RemoveAll(IEnumerable<int> doNotRemove);
        /// <summary>
        /// Returns one row rather than a list, because the task id and staff id together pick a
        /// single assignment.
        /// </summary>
        Task<WorkOrderTaskStaff> GetByWorkOrderTaskIdAndStaffId(int workOrderTaskId, int staffId);
    }
}
