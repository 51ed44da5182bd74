using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// User group row: id, description and the administrator flag.
    /// </summary>
    public class GroupGetDto : EntityGetDto
    {
        [JsonPropertyName("isAdministrator")]
        public bool IsAdministrator { get; set; }
    }
}
