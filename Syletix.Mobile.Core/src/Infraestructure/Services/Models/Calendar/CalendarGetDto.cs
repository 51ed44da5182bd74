using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Calendar
{
    /// <summary>
    /// A task reminder: the task planned on an asset part for a date.
    /// </summary>
    public class CalendarGetDto
    {
        [JsonPropertyName("asset")]
        public string Asset { get; set; }

        [JsonPropertyName("part")]
        public string Part { get; set; }

        [JsonPropertyName("task")]
        public string Task { get; set; }

        [JsonPropertyName("plannedDate")]
        public DateTime PlannedDate { get; set; }
    }
}
