/*
 * Time entry as read from JSON. Staff is flattened into id, name and last name, and the date
 * arrives as a DateDto. It has no running flag and none of the local state flags found on
 * WorkOrderTaskTimeHistoryDto.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskTimeHistoryGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        [JsonPropertyName("workOrderTaskId")]
        public int WorkOrderTaskId { get; set; }
        [JsonPropertyName("staffId")]
        public int StaffId { get; set; }
        [JsonPropertyName("staffName")]
        public string StaffName { get; set; }
        [JsonPropertyName("staffLastname")]
        public string StaffLastname { get; set; }
        /// <summary>
        /// The JSON key must stay insumedTime as written to bind to the payload.
        /// </summary>
        [JsonPropertyName("insumedTime")]
        public double InsumedTime { get; set; }
        [JsonPropertyName("date")]
        public DateDto Date { get; set; }
        [JsonPropertyName("reason")]
        public string Reason { get; set; }
    }
}
