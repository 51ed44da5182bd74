/*
 * Holds the two string values of a flag under the JSON keys valueMobile and valueClaims.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public class FlagDto
    {
        [JsonPropertyName("valueMobile")]
        public string ValueMobile { get; set; }
        [JsonPropertyName("valueClaims")]
        public string ValueClaims { get; set; }
    }
}
