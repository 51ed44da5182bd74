using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment
{
    /// <summary>
    /// Attachment metadata from the server (no file content); Id is the server id.
    /// </summary>
    public class AttachmentGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("entityId")]
        public int EntityId { get; set; }

        [JsonPropertyName("entityTypeId")]
        public int EntityTypeId { get; set; }

        [JsonPropertyName("originalEntityTypeId")]
        public int? OriginalEntityTypeId { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonPropertyName("fileType")]
        public string FileType { get; set; }

        [JsonPropertyName("fileSize")]
        public int FileSize { get; set; }

        [JsonPropertyName("entity")]
        public string Entity { get; set; }

        [JsonPropertyName("date")]
        public DateTime Date { get; set; }
    }
}
