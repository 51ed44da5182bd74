using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class AssetLifeSheetFilterPostDto
    {
        [JsonPropertyName("assetId")]
        public int AssetId { get; set; }

        [JsonPropertyName("dateFrom")]
        public DateDto DateFrom { get; set; }

        [JsonPropertyName("dateTo")]
        public DateDto DateTo { get; set; }
    }
}
