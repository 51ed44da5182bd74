/*
 * Refers to a layout by its Guid id alone, under the JSON key id.
 */
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class LayoutPostDto
    {
        [JsonPropertyName("id")]
        public Guid Id { get; set; }
    }
}
