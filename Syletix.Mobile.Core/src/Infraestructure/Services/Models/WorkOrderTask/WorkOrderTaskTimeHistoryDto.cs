/*
 * In-app time entry for a task: a StaffDto, time spent as a double, a date, a running flag and a
 * reason. The New, Modified and StartedAsMultiple flags have no JSON counterpart in the get or
 * post forms.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskTimeHistoryDto
    {
        public int Id { get; set; }
        public int InternalId { get; set; }
        public StaffDto Staff { get; set; }
        public double InsumedTime { get; set; }
        public DateTime Date { get; set; }
        public bool IsRunning { get; set; }
        public string Reason { get; set; }

        public bool New { get; set; }
        public bool Modified { get; set; }
        public bool StartedAsMultiple { get; set; }
    }
}
