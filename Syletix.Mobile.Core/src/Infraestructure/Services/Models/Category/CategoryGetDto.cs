using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Category
{
    /// <summary>
    /// Category row; Parent is Guid.Empty for a root. Details hold the restrictions of a
    /// non-container category.
    /// </summary>
    public class CategoryGetDto
    {
        [JsonPropertyName("id")]
        public Guid Id { get; set; }

        [JsonPropertyName("parent")]
        public Guid Parent { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("order")]
        public int Order { get; set; }

        [JsonPropertyName("isContainer")]
        public bool IsContainer { get; set; }

        [JsonPropertyName("isLink")]
        public bool IsLink { get; set; }

        [JsonPropertyName("link")]
        public string Link { get; set; }

        [JsonPropertyName("inclusiveUserGroup")]
        public bool InclusiveUserGroup { get; set; }

        [JsonPropertyName("inclusiveEquipmentType")]
        public bool InclusiveEquipmentType { get; set; }

        /// <summary>
        /// Image bytes, base64 on the wire.
        /// </summary>
        [JsonPropertyName("icon")]
        public byte[] Icon { get; set; }

        [JsonPropertyName("details")]
        public List<CategoryDetailGetDto> Details { get; set; }
    }
}
