/*
 * Outgoing form of a productivity record. Related items are sent as EntityPostDto id references,
 * the date as a DateDto, and the work order as a bare nullable id. A numeric sync state is
 * attached.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew
{
    public class ProductivityNewPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        [JsonPropertyName("number")]
        public int Number { get; set; }
        /// <summary>
        /// The informant is sent under the key petitioner, not informant.
        /// </summary>
        [JsonPropertyName("petitioner")]
        public EntityPostDto Informant { get; set; }
        [JsonPropertyName("stopReason")]
        public EntityPostDto StopReason { get; set; }
        [JsonPropertyName("inactivityTime")]
        public double InactivityTime { get; set; }
        [JsonPropertyName("timeCode")]
        public EntityPostDto TimeCode { get; set; }
        [JsonPropertyName("conversionHours")]
        public double? ConversionHours { get; set; }
        /// <summary>
        /// Sent as a DateDto rather than a DateTime, unlike the get and nested forms.
        /// </summary>
        [JsonPropertyName("createdDate")]
        public DateDto CreatedDate { get; set; }
        [JsonPropertyName("failure")]
        public EntityPostDto Failure { get; set; }
        [JsonPropertyName("movement")]
        public EntityPostDto Movement { get; set; }
        [JsonPropertyName("observations")]
        public string Observations { get; set; }

        /// <summary>
        /// Only the work order's id is sent, under the short key woId.
        /// </summary>
        [JsonPropertyName("woId")]
        public int? WorkOrderId { get; set; }

        /// <summary>
        /// Detail rows are reduced to id references, not the asset text and ids read back in
        /// ProductivityNewDetailGetDto.
        /// </summary>
        [JsonPropertyName("details")]
        public IEnumerable<EntityPostDto> Details { get; set; }

        /// <summary>
        /// Plain integer, not the SynchronizationState type used by the list item.
        /// </summary>
        [JsonPropertyName("syncState")]
        public int SyncState { get; set; }
    }
}
