/*
 * A work order inside the app, holding its tasks and complementary tasks. Status derives a
 * progress label from the task realization dates and the close date, and complementary tasks do
 * not count toward it.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderDto
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public List<WorkOrderTaskDto> Tasks { get; set; }
        public List<WorkOrderComplementaryTaskDto> ComplementaryTasks { get; set; }
        public DateTime CreatedDate { get; set; }
        public LayoutDto Layout { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? CloseDate { get; set; }
        public DateTime? EndDate { get; set; }
        public ParameterDto State { get; set; }
        public SupplierDto Supplier { get; set; }
        public string Details { get; set; }
        public bool Internal { get; set; }
        public bool? According { get; set; }
        public bool WithAuthorization { get; set; }
        public bool? Authorization { get; set; }
        /// <summary>
        /// Tasks is counted directly, so a null list throws. For example, with 3 tasks: none
        /// realized gives NotStarted, and 2 gives InProgress. All 3 gives Closed if CloseDate is
        /// set, and Finished otherwise. An empty list gives NotStarted.
        /// </summary>
        public string Status
        {
            get
            {
                var realized = Tasks.Count(x => x.RealizationDate.HasValue);
                if (realized == 0) return AppResources.NotStarted;
                if (realized < Tasks.Count) return AppResources.InProgress;
                if (CloseDate.HasValue) return AppResources.Closed;
                if (realized == Tasks.Count) return AppResources.Finished;
                return "";
            }
        }
    }
}
