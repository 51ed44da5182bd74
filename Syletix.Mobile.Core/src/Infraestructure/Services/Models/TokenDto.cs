/*
 * Maps a token response of access token, type, lifetime and extra fields, where some JSON names
 * are PascalCase or start with a dot, as in .issued and .expires.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class TokenDto
    {
        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; } = null!;
        [JsonPropertyName("token_type")]
        public string TokenType { get; set; } = null!;
        /// <summary>
        /// ExpiresIn is an integer count, while Issued and Expires stay as raw strings with no date
        /// parsing.
        /// </summary>
        [JsonPropertyName("expires_in")]
        public int ExpiresIn { get; set; }
        [JsonPropertyName("UserID")]
        public string UserID { get; set; } = null!;
        [JsonPropertyName("DeviceID")]
        public string DeviceID { get; set; } = null!;
        [JsonPropertyName("Version")]
        public string Version { get; set; } = null!;
        [JsonPropertyName(".issued")]
        public string Issued { get; set; } = null!;
        [JsonPropertyName(".expires")]
        public string Expires { get; set; } = null!;
    }
}
