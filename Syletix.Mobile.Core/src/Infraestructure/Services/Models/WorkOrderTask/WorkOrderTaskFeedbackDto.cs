using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    /// <summary>
    /// Bundles one work order with a list of work order task DTOs. It is a plain data holder with
    /// no behavior.
    /// </summary>
    public class WorkOrderTaskFeedbackDto
    {
        public WorkOrderDto WorkOrder { get; set; }

        public List<WorkOrderTaskDto> Tasks { get; set; }
    }
}
