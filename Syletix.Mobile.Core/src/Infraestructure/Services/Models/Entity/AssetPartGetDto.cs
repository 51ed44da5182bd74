/*
 * Holds one asset-part record read from JSON, adding to EntityGetDto the camelCase keys idPart and
 * idEquipment, which map onto PartId and AssetId, plus level, sequence and a traceable flag.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class AssetPartGetDto : EntityGetDto
    {	
		[JsonPropertyName("idPart")]
        public int PartId{ get; set; }
		[JsonPropertyName("level")]
        public int Level{ get; set; }
		[JsonPropertyName("sequence")]
        public int Sequence{ get; set; }
		[JsonPropertyName("idEquipment")]
        public int AssetId{ get; set; }
        [JsonPropertyName("traceableAdmits")]
        public bool TraceableAdmits { get; set; }
    }
}
