/*
 * Pairs a staff member's integer id with a latitude and a longitude as doubles, under the JSON
 * keys staffId, latitude and longitude.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class LocationPostDto
    {
        [JsonPropertyName("staffId")]
        public int StaffId { get; set; }
        [JsonPropertyName("latitude")]
        public double Latitude { get; set; }
        [JsonPropertyName("longitude")]
        public double Longitude { get; set; }
    }
}
