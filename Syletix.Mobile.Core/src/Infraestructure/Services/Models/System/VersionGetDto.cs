/*
 * Three integer version numbers read from JSON: mobile, major and minor, each under its own
 * camelCase key.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.System
{
    public class VersionGetDto
    {	
		[JsonPropertyName("mobileVersion")]
        public int MobileVersion{ get; set; }
		[JsonPropertyName("majorVersion")]
        public int MajorVersion{ get; set; }
		[JsonPropertyName("minorVersion")]
        public int MinorVersion{ get; set; }
    }
}
