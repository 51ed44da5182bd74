using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    public class ChecklistDetailPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("asset")]
        public EntityPostDto Asset { get; set; }

        [JsonPropertyName("part")]
        public EntityPostDto Part { get; set; }

        [JsonPropertyName("task")]
        public TaskPostDto Task { get; set; }

        [JsonPropertyName("day")]
        public int Day { get; set; }

        [JsonPropertyName("order")]
        public int Order { get; set; }

        [JsonPropertyName("realized")]
        public bool Realized { get; set; }

        [JsonPropertyName("measurementValue")]
        public double? MeasurementValue { get; set; }

        [JsonPropertyName("details")]
        public string Details { get; set; }

        [JsonPropertyName("answers")]
        public IEnumerable<EntityPostDto> Answers { get; set; }

        [JsonPropertyName("supplies")]
        public IEnumerable<ChecklistSupplyPostDto> Supplies { get; set; }
    }
}
