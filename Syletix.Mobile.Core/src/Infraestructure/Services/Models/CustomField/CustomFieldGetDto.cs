using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField
{
    /// <summary>
    /// Stored value of a custom field of an entity; OptionMenu and FieldType are the int values of
    /// the OptionMenu and FieldType enums.
    /// </summary>
    public class CustomFieldGetDto
    {
        [JsonPropertyName("entityId")]
        public int EntityId { get; set; }

        [JsonPropertyName("optionMenu")]
        public int OptionMenu { get; set; }

        [JsonPropertyName("field")]
        public int Field { get; set; }

        [JsonPropertyName("fieldType")]
        public int FieldType { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
