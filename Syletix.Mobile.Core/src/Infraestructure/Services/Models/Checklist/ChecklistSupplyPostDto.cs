using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    public class ChecklistSupplyPostDto
    {
        [JsonPropertyName("supply")]
        public SupplyPostDto Supply { get; set; }

        [JsonPropertyName("consumed")]
        public double? Consumed { get; set; }

        [JsonPropertyName("necessary")]
        public double? Necessary { get; set; }

        [JsonPropertyName("cost")]
        public double? Cost { get; set; }
    }
}
