using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Category
{
    /// <summary>
    /// One restriction of a category: Type is LY (layouts), TE (asset types), NU (urgency levels)
    /// or PY (projects); Ids the comma-separated ids.
    /// </summary>
    public class CategoryDetailGetDto
    {
        [JsonPropertyName("categoryId")]
        public Guid CategoryId { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("ids")]
        public string Ids { get; set; }
    }
}
