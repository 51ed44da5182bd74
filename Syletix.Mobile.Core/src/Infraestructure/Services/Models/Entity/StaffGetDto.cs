using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    /// <summary>
    /// Staff row; SupplierId is set for external staff.
    /// </summary>
    public class StaffGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("names")]
        public string Names { get; set; }

        [JsonPropertyName("lastName")]
        public string LastName { get; set; }

        [JsonPropertyName("specialtyId")]
        public int SpecialtyId { get; set; }

        [JsonPropertyName("specialty")]
        public string Specialty { get; set; }

        [JsonPropertyName("supplierId")]
        public int? SupplierId { get; set; }

        [JsonPropertyName("isAttendant")]
        public bool IsAttendant { get; set; }

        [JsonPropertyName("isAvailable")]
        public bool IsAvailable { get; set; }
    }
}
