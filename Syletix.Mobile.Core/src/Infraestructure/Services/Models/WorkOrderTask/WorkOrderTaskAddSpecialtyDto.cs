/*
 * Groups a list of task specialties, one specialty and a task list into a single object. It holds
 * data only and has no behavior.
 */
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskAddSpecialtyDto
    {
        public List<WorkOrderTaskSpecialtyDto> Specialties { get; set; }

        public WorkOrderTaskSpecialtyDto Specialty { get; set; }

        public IList<WorkOrderTaskDto> Tasks { get; set; }
    }
}
