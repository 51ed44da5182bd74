/*
 * One detail row of a productivity record read from JSON, naming an asset both as text and by
 * integer id under the owning productivity id.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew
{
    public class ProductivityNewDetailGetDto
    {	
		[JsonPropertyName("productivityId")]
        public int ProductivityId{ get; set; }
		[JsonPropertyName("asset")]
        public string Asset{ get; set; }
		[JsonPropertyName("assetId")]
        public int AssetId{ get; set; }
    }
}
