/*
 * Mirrors the members of FieldConfigurationGetDto with richer types: Field, OptionMenu and Type
 * become Option, OptionMenu and FieldType, Options becomes a list of EntityDto, and the category
 * Guid becomes a full CategoryDto.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration
{
    public class FieldConfigurationDto
    {
        public Option Field { get; set; }
        public string Label { get; set; }
        public OptionMenu OptionMenu { get; set; }
        /// <summary>
        /// Nullable, so a field with no custom-field id holds null.
        /// </summary>
        public int? CustomField { get; set; }
        public FieldType Type { get; set; }
        public IList<EntityDto> Options { get; set; }
        public bool CanView { get; set; }
        public bool CanEdit { get; set; }
        public bool Required { get; set; }
        public CategoryDto Category { get; set; }
    }
}
