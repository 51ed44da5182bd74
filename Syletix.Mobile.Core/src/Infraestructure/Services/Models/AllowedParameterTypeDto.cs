/*
 * Describes one parameter type together with two flags, serialized under the JSON names
 * parameterType, insert and edit.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class AllowedParameterTypeDto
    {
        [JsonPropertyName("parameterType")]
        public ParameterTypeDto ParameterType { get; set; }

        [JsonPropertyName("insert")]
        public bool Insert { get; set; }

        [JsonPropertyName("edit")]
        public bool Edit { get; set; }
    }
}
