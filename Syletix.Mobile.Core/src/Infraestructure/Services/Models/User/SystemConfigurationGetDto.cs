/*
 * One system parameter read from JSON: an integer id, an enabled flag and a value kept as a
 * string.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public class SystemConfigurationGetDto
    {
        [JsonPropertyName("systemParameterId")]
        public int SystemParameterId { get; set; }
        [JsonPropertyName("enabled")]
        public bool Enabled { get; set; }
        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
