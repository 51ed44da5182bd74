using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher
{
    /// <summary>
    /// Sends a voucher id with a boolean authorize flag and a free-text details string.
    /// </summary>
    public class VoucherPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        [JsonPropertyName("authorize")]
        public bool Authorize { get; set; }
        [JsonPropertyName("details")]
        public string Details { get; set; }
    }
}
