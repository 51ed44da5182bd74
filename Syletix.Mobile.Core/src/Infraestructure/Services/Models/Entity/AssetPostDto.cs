/*
 * Maps an asset's integer id, its description and a Guid layout key to the JSON names id,
 * description and layout.
 */
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class AssetPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        [JsonPropertyName("description")]
        public string Description { get; set; }
        [JsonPropertyName("layout")]
        public Guid Layout { get; set; }
    }
}
