using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// An answer that may be given to a task.
    /// </summary>
    public class AnswerByTaskGetDto
    {
        [JsonPropertyName("answerId")]
        public int AnswerId { get; set; }

        [JsonPropertyName("answer")]
        public string Answer { get; set; }

        [JsonPropertyName("answerParameter3")]
        public string AnswerParameter3 { get; set; }

        [JsonPropertyName("taskId")]
        public int TaskId { get; set; }
    }
}
