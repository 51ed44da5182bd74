/*
 * Permission set for one option read from JSON: an integer option id plus four independent flags
 * for view, edit, create and delete.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public class PermissionGetDto
    {	
		[JsonPropertyName("optionId")]
        public int OptionId{ get; set; }
		[JsonPropertyName("view")]
        public bool View{ get; set; }
		[JsonPropertyName("edit")]
        public bool Edit{ get; set; }
		[JsonPropertyName("create")]
        public bool Create{ get; set; }
		[JsonPropertyName("delete")]
        public bool Delete{ get; set; }
    }
}
