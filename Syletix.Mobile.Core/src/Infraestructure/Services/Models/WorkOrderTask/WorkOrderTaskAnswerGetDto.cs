/*
 * Maps a JSON object with workOrderTaskId, answerId and answer keys onto properties through
 * System.Text.Json attributes. It does nothing beyond that mapping.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskAnswerGetDto
    {
        [JsonPropertyName("workOrderTaskId")]
        public int WorkOrderTaskId { get; set; }

        [JsonPropertyName("answerId")]
        public int AnswerId { get; set; }

        [JsonPropertyName("answer")]
        public string Answer { get; set; }
    }
}
