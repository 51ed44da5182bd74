using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// One realized task of the life sheet; Number is the work order number as text.
    /// </summary>
    public class AssetLifeSheetTaskDto
    {
        [JsonPropertyName("part")]
        public string Part { get; set; }

        [JsonPropertyName("task")]
        public string Task { get; set; }

        [JsonPropertyName("date")]
        public DateTime Date { get; set; }

        [JsonPropertyName("cost")]
        public double Cost { get; set; }

        [JsonPropertyName("number")]
        public string Number { get; set; }

        [JsonPropertyName("traceable")]
        public string Traceable { get; set; }
    }
}
