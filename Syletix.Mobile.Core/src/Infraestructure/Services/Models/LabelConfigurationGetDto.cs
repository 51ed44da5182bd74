/*
 * Receives the thirteen label strings from JSON, each under the camelCase form of its property
 * name; UserGetDto holds one of these under labelConfiguration. It has the same fields as
 * LabelConfigurationDto but carries the serializer mappings.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class LabelConfigurationGetDto
    {
        [JsonPropertyName("asset")]
        public string Asset { get; set; }

        [JsonPropertyName("assets")]
        public string Assets { get; set; }

        [JsonPropertyName("part")]
        public string Part { get; set; }

        [JsonPropertyName("parts")]
        public string Parts { get; set; }

        [JsonPropertyName("task")]
        public string Task { get; set; }

        [JsonPropertyName("tasks")]
        public string Tasks { get; set; }

        [JsonPropertyName("project")]
        public string Project { get; set; }

        [JsonPropertyName("shift")]
        public string Shift { get; set; }

        [JsonPropertyName("area")]
        public string Area { get; set; }

        [JsonPropertyName("layout")]
        public string Layout { get; set; }

        /// <summary>
        /// The date labels are plain strings like the others, so by default System.Text.Json
        /// accepts only a JSON string or null for them, with no date parsing.
        /// </summary>
        [JsonPropertyName("startDate")]
        public string StartDate { get; set; }

        [JsonPropertyName("endDate")]
        public string EndDate { get; set; }

        [JsonPropertyName("attendant")]
        public string Attendant { get; set; }
    }
}
