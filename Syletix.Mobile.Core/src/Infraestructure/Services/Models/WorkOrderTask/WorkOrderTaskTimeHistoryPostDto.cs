/*
 * Outgoing time entry: the staff member as an EntityPostDto id reference, time spent, a DateDto
 * date and a reason, under the same keys the get form reads apart from staff.
 */
using System.Text.Json.Serialization;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskTimeHistoryPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        [JsonPropertyName("staff")]
        public EntityPostDto Staff { get; set; }
        [JsonPropertyName("insumedTime")]
        public double InsumedTime { get; set; }
        [JsonPropertyName("date")]
        public DateDto Date { get; set; }
        [JsonPropertyName("reason")]
        public string Reason { get; set; }
    }
}
