/*
 * Maps a domain key, a client name and a URL, all kept as strings, to the JSON keys domainKey,
 * client and url.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public class DomainDto
    {
        [JsonPropertyName("domainKey")]
        public string DomainKey { get; set; }
        [JsonPropertyName("client")]
        public string Client { get; set; }
        [JsonPropertyName("url")]
        public string Url { get; set; }
    }
}
