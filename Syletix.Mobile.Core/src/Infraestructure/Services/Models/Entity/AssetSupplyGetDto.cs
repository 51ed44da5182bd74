/*
 * Links one supply to one asset by their integer ids, bound to the JSON keys supplyId and assetId.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class AssetSupplyGetDto
    {	
		[JsonPropertyName("supplyId")]
        public int SupplyId{ get; set; }
		[JsonPropertyName("assetId")]
        public int AssetId{ get; set; }
    }
}
