/*
 * Describes one layout entry read from JSON: a Guid id, a Parent of the same Guid type that lets
 * entries point at one another, an integer level and sequence, a description and a path string.
 */
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class LayoutGetDto
    {
        [JsonPropertyName("id")]
        public Guid Id { get; set; }
        [JsonPropertyName("description")]
        public string Description { get; set; }
        [JsonPropertyName("parent")]
        public Guid Parent { get; set; }
        [JsonPropertyName("level")]
        public int Level { get; set; }
        [JsonPropertyName("sequence")]
        public int Sequence { get; set; }
        [JsonPropertyName("path")]
        public string Path { get; set; }
    }
}
