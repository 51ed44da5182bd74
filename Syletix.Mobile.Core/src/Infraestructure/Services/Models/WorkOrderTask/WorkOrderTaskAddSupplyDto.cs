/*
 * Groups task supplies, one supply, an asset, a task list and a realization-date flag into one
 * object. It is plain data with no behavior.
 */
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskAddSupplyDto
    {
        public List<WorkOrderTaskSupplyDto> Supplies { get; set; }

        public WorkOrderTaskSupplyDto Supply { get; set; }

        public bool HasRealizationDate { get; set; }

        public AssetDto Asset { get; set; }

        public IList<WorkOrderTaskDto> Tasks { get; set; }
    }
}
