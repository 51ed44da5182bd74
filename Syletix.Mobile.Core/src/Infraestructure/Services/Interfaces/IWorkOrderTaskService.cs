/*
 * Per-task work-order operations; each mutating call carries the owning workOrderId, and Feedback
 * takes a list so several tasks go in one call.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IWorkOrderTaskService : IBaseService
    {
        /// <summary>
        /// fullyLoadTasks has no default here.
        /// </summary>
        Task<List<WorkOrderTaskDto>> GetByWorkOrderId(int workOrderId, bool fullyLoadTasks);

        Task<WorkOrderTaskDto> GetById(int id, bool fullyLoadTask);

        Task New(WorkOrderTaskDto workOrderTask, int workOrderId);

        Task Remove(WorkOrderTaskDto workOrderTask, int workOrderId);

        Task Feedback(List<WorkOrderTaskDto> workOrderTasks, int workOrderId);
    }
}
