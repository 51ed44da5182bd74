/*
 * Receives one field's display configuration from JSON: integer field and menu ids, a label,
 * optional type and custom-field ids, view, edit and required flags, and an optional category
 * Guid.
 */
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration
{
    public class FieldConfigurationGetDto
    {	
		[JsonPropertyName("field")]
        public int Field{ get; set; }
		[JsonPropertyName("label")]
        public string Label{ get; set; }
		[JsonPropertyName("optionMenu")]
        public int OptionMenu{ get; set; }
		[JsonPropertyName("customField")]
        public int? CustomField{ get; set; }
		[JsonPropertyName("type")]
        public int? Type{ get; set; }
		/// <summary>
		/// Options arrive as a single string here, not as a list.
		/// </summary>
		[JsonPropertyName("options")]
        public string Options{ get; set; }
		[JsonPropertyName("canView")]
        public bool CanView{ get; set; }
		[JsonPropertyName("canEdit")]
        public bool CanEdit{ get; set; }
		[JsonPropertyName("required")]
        public bool Required{ get; set; }
		[JsonPropertyName("categoryId")]
        public Guid? CategoryId{ get; set; }
    }
}
