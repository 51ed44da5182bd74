using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    /// <summary>
    /// Checklist sent back with its answered rows; SyncState is the int of SynchronizationState.
    /// </summary>
    public class ChecklistPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("year")]
        public int Year { get; set; }

        [JsonPropertyName("month")]
        public int Month { get; set; }

        [JsonPropertyName("templateId")]
        public int TemplateId { get; set; }

        [JsonPropertyName("layout")]
        public Guid? Layout { get; set; }

        [JsonPropertyName("details")]
        public IEnumerable<ChecklistDetailPostDto> Details { get; set; }

        [JsonPropertyName("syncState")]
        public int SyncState { get; set; }
    }
}
