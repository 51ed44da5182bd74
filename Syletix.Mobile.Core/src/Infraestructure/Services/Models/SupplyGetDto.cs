/*
 * Holds a supply record read from the service. It adds cost, part code, traceability and tool
 * flags, plus optional asset, part and task ids, to the base entity fields.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class SupplyGetDto : EntityGetDto
    {
        [JsonPropertyName("currentCost")]
        public double? CurrentCost { get; set; }

        [JsonPropertyName("traceable")]
        public bool Traceable { get; set; }

        [JsonPropertyName("partCode")]
        public string PartCode { get; set; }

        [JsonPropertyName("isTool")]
        public bool IsTool { get; set; }


        /// <summary>
        /// System.Text.Json ignores Newtonsoft's JsonProperty, and Newtonsoft ignores
        /// JsonPropertyName, so which JSON names apply depends on the serializer used.
        /// </summary>
        [JsonProperty("assetId")]
        public int? AssetId { get; set; }

        [JsonProperty("partId")]
        public int? PartId { get; set; }
    
        [JsonProperty("taskId")]
        public int? TaskId { get; set; }
    }
}
