using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// Asset row as the server sends it; related records come as flat id/text pairs and Layout is
    /// the path text of LayoutId.
    /// </summary>
    public class AssetGetDto : EntityGetDto
    {
        [JsonPropertyName("clientId")]
        public int? ClientId { get; set; }

        [JsonPropertyName("client")]
        public string Client { get; set; }

        [JsonPropertyName("stateId")]
        public int? StateId { get; set; }

        [JsonPropertyName("state")]
        public string State { get; set; }

        [JsonPropertyName("plantId")]
        public int? PlantId { get; set; }

        [JsonPropertyName("plant")]
        public string Plant { get; set; }

        [JsonPropertyName("sectorId")]
        public int? SectorId { get; set; }

        [JsonPropertyName("sector")]
        public string Sector { get; set; }

        [JsonPropertyName("locationId")]
        public int? LocationId { get; set; }

        [JsonPropertyName("location")]
        public string Location { get; set; }

        [JsonPropertyName("functionalGroupId")]
        public int? FunctionalGroupId { get; set; }

        [JsonPropertyName("functionalGroup")]
        public string FunctionalGroup { get; set; }

        [JsonPropertyName("layoutId")]
        public Guid LayoutId { get; set; }

        [JsonPropertyName("layout")]
        public string Layout { get; set; }

        [JsonPropertyName("latitude")]
        public decimal? Latitude { get; set; }

        [JsonPropertyName("longitude")]
        public decimal? Longitude { get; set; }

        [JsonPropertyName("recordReadings")]
        public bool RecordReadings { get; set; }

        /// <summary>
        /// 1 when the asset is offered in work requests (the local table compares it with 1).
        /// </summary>
        [JsonPropertyName("showInWorkRequest")]
        public int ShowInWorkRequest { get; set; }

        [JsonPropertyName("createdDate")]
        public DateTime CreatedDate { get; set; }
    }
}
