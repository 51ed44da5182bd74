/*
 * One mobile configuration entry read from JSON: an integer option id with its value kept as a
 * string.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public class MobileConfigurationGetDto
    {
        [JsonPropertyName("optionId")]
        public int OptionId { get; set; }
        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
