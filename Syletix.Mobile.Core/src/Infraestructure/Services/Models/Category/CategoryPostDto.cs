using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Category
{
    public class CategoryPostDto
    {
        [JsonPropertyName("id")]
        public Guid Id { get; set; }
    }
}
