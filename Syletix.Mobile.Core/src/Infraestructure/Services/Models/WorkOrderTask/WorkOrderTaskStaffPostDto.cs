/*
 * Carries one staff assignment inside a task post, pairing the staff entity with hours, cost and
 * dates. The `IsModified` and `IsDeleted` flags are sent along with the row. `Id` is a plain
 * `int`, so a row with no id assigned goes out with 0.
 */
using System.Text.Json.Serialization;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskStaffPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        
        [JsonPropertyName("staff")]
        public EntityPostDto Staff { get; set; }
        
        [JsonPropertyName("insumedTime")]
        public double? InsumedTime { get; set; }
        
        [JsonPropertyName("hourCost")]
        public double? HourCost { get; set; }
        
        /// <summary>
        /// Assignment and execution dates use `DateDto`, matching the date shape of the parent task
        /// post.
        /// </summary>
        [JsonPropertyName("assignedDate")]
        public DateDto AssignedDate { get; set; }
        
        [JsonPropertyName("executionDate")]
        public DateDto ExecutionDate { get; set; }
        
        /// <summary>
        /// `IsModified`, `IsDeleted` and `AutoAssigned` default to false, so only rows that set
        /// them explicitly send true.
        /// </summary>
        [JsonPropertyName("isModified")]
        public bool IsModified { get; set; }
        
        [JsonPropertyName("isDeleted")]
        public bool IsDeleted { get; set; }
        
        [JsonPropertyName("autoAssigned")]
        public bool AutoAssigned { get; set; }
    }
}
