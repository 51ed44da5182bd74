/*
 * Holds a task record read from the service. It adds three optional numeric values, a measurement
 * unit id, name and abbreviation, and a control-task flag to the base entity fields.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class TaskGetDto : EntityGetDto
    {
        [JsonPropertyName("lowerValue")]
        public double? LowerValue { get; set; }
        [JsonPropertyName("mediumValue")]
        public double? MediumValue { get; set; }
        /// <summary>
        /// The key must stay "hightValue" as spelled; another spelling would leave this null.
        /// </summary>
        [JsonPropertyName("hightValue")]
        public double? HightValue { get; set; }
        [JsonPropertyName("idMeasurementUnit")]
        public int? idMeasurementUnit { get; set; }
        [JsonPropertyName("measurementUnit")]
        public string MeasurementUnit { get; set; }
        [JsonPropertyName("controlTask")]
        public bool ControlTask { get; set; }
        [JsonPropertyName("abbreviationUE")]
        public string AbbreviationUE { get; set; }
    }
}
