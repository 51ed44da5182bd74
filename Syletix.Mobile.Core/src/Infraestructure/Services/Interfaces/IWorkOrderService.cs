/*
 * Work-order operations for the app: list, load, update, task add, remove and feedback,
 * complementary-task feedback, SetAccording and a check for running tasks.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IWorkOrderService : IBaseService
    {
        Task<List<WorkOrderListItem>> GetList();

        /// <summary>
        /// fullyLoadTasks defaults to false here but is required on
        /// IWorkOrderTaskService.GetByWorkOrderId.
        /// </summary>
        Task<WorkOrderDto> GetById(int id, bool fullyLoadTasks = false);

        Task<IList<int>> GetWorkOrderIdByAssetId(int assetId);

        Task Update(WorkOrderDto workOrder);

        /// <summary>
        /// These three take the same arguments as New, Remove and Feedback on
        /// IWorkOrderTaskService, with the work order given by id.
        /// </summary>
        Task NewWorkOrderTask(WorkOrderTaskDto workOrderTaskDto, int workOrderId);

        Task RemoveWorkOrderTask(WorkOrderTaskDto workOrderTaskDto, int workOrderId);

        Task FeedbackTasks(List<WorkOrderTaskDto> workOrderTasks, int workOrderId);

        Task FeedbackComplementaryTask(WorkOrderComplementaryTaskDto complementaryTask, int workOrderId);

        Task SetAccording(int id);

        Task<bool> HasRunningTasks();
    }
}
