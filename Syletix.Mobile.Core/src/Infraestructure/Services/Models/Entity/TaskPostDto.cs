using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class TaskPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("admitsSupplies")]
        public bool AdmitsSupplies { get; set; }
    }
}
