/*
 * JSON shape of a traceable item extending EntityGetDto with ids for the item, asset, part and
 * supply, plus optional supply and serial text.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class TraceableGetDto : EntityGetDto
    {
        [JsonPropertyName("traceableId")]
        public int TraceableId { get; set; }

        /// <summary>
        /// The JSON key equipmentId fills AssetId, so the property name and the wire name differ.
        /// </summary>
        [JsonPropertyName("equipmentId")]
        public int AssetId { get; set; }

        [JsonPropertyName("partId")]
        public int PartId { get; set; }

        [JsonPropertyName("supplyId")]
        public int SupplyId { get; set; }

        [JsonPropertyName("supply")]
        public string? Supply { get; set; }

        [JsonPropertyName("supplyKey")]
        public string? SupplyKey { get; set; }

        [JsonPropertyName("serial")]
        public string? Serial { get; set; }
    }
}
