using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// Diagnostics upload: File is the zipped database, sent as base64.
    /// </summary>
    public class DiagnosticDto
    {
        [JsonPropertyName("userId")]
        public int UserId { get; set; }

        [JsonPropertyName("deviceId")]
        public string DeviceId { get; set; }

        [JsonPropertyName("file")]
        public byte[] File { get; set; }
    }
}
