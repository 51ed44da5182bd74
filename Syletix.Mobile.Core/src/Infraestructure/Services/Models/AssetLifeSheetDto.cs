using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// The tasks done on an asset in a date range; Tasks may be null.
    /// </summary>
    public class AssetLifeSheetDto
    {
        [JsonPropertyName("tasks")]
        public List<AssetLifeSheetTaskDto> Tasks { get; set; }
    }
}
