using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField
{
    public class CustomFieldPostDto
    {
        [JsonPropertyName("field")]
        public int Field { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
