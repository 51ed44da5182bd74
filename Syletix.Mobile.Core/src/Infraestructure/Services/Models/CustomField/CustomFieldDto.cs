using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;
using System.Collections.Generic;
using System.Linq;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField
{
    /// <summary>
    /// Value of a user-defined field on the edit screen. Value is what is stored and sent; the
    /// screen edits dates in IntermediateValue1 (dd/MM/yyyy) and IntermediateValue2 (HH:mm) and
    /// multiple choices in Values. Configure fills those from Value, ConstructValue writes them
    /// back. A multiple choice is stored as its descriptions joined by ';', a date with time as
    /// "dd/MM/yyyy HH:mm".
    /// </summary>
    public class CustomFieldDto
    {
        private const char ValuesSeparator = ';';

        public int Field { get; set; }

        public FieldType FieldType { get; set; }

        public string Value { get; set; }

        public string IntermediateValue1 { get; set; }

        public string IntermediateValue2 { get; set; }

        public IList<EntityDto> Values { get; set; }

        public CustomFieldDto Configure()
        {
            switch (FieldType)
            {
                case FieldType.Date:
                    IntermediateValue1 = Value;
                    break;
                case FieldType.DateTime:
                    var parts = (Value ?? string.Empty).Split(' ');
                    IntermediateValue1 = parts[0].Length > 0 ? parts[0] : null;
                    IntermediateValue2 = parts.Length > 1 ? parts[1] : null;
                    break;
                case FieldType.SelectMultiple:
                    // Same ids as the options built from the field configuration.
                    Values = string.IsNullOrEmpty(Value)
                        ? new List<EntityDto>()
                        : Value.Split(ValuesSeparator).Select(v => new EntityDto { Id = v.GetHashCode(), Description = v.Trim() }).ToList();
                    break;
            }
            return this;
        }

        public CustomFieldDto ConstructValue()
        {
            switch (FieldType)
            {
                case FieldType.Date:
                    Value = IntermediateValue1;
                    break;
                case FieldType.DateTime:
                    Value = string.IsNullOrEmpty(IntermediateValue1) ? null : $"{IntermediateValue1} {IntermediateValue2}".Trim();
                    break;
                case FieldType.SelectMultiple:
                    Value = Values == null ? null : string.Join(ValuesSeparator, Values.Select(v => v.Description));
                    break;
            }
            return this;
        }
    }
}
