/*
 * Maps an error body with error and error_description keys; both start as null! and stay null when
 * absent.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class TokenErrorDto
    {
        [JsonPropertyName("error")]
        public string Error { get; set; } = null!;
        [JsonPropertyName("error_description")]
        public string ErrorDescription { get; set; } = null!;
    }
}
