/*
 * Groups a work order, a task list, a list of task staff entries and one staff entry into a single
 * object. It has no logic.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskAddStaffDto
    {
        public WorkOrderDto WorkOrder { get; set; }

        public IList<WorkOrderTaskDto> Tasks { get; set; }

        public List<WorkOrderTaskStaffDto> Staffs { get; set; }

        public WorkOrderTaskStaffDto Staff { get; set; }
    }
}
