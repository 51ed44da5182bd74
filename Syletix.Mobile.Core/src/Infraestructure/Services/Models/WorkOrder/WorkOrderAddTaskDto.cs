/*
 * Pairs a work order with a task for adding. NewTask tells the receiver whether the task is new or
 * existing.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderAddTaskDto
    {
        public WorkOrderDto WorkOrder { get; set; }
        public WorkOrderTaskDto Task { get; set; }
        public bool NewTask { get; set; }
    }
}
