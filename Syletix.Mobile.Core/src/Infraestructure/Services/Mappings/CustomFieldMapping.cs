/*
 * Converts custom field values between server GET payloads, the CustomFieldDto view model, the
 * CustomField domain entity and the POST payload. The domain stores OptionMenu and FieldType as
 * integers, and they are cast to and from their enums at the view-model boundary.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class CustomFieldMapping
    {
        public static CustomField MapToDomain(this CustomFieldGetDto customField)
        {
            return new CustomField 
            {                
                EntityId = customField.EntityId,
                OptionMenu = customField.OptionMenu,
                Field = customField.Field,
                FieldType = customField.FieldType,
                Value = customField.Value,
            };
        }
        /// <summary>
        /// The view model does not say which menu or entity owns the field, so the caller supplies
        /// both. OptionMenu and FieldType are stored as their integer enum values.
        /// </summary>
        public static CustomField MapToDomain(this CustomFieldDto customField, OptionMenu optionMenu, int entityId)
        {
            return new CustomField
            {
                OptionMenu = (int)optionMenu,
                EntityId = entityId,
                Field = customField.Field,
                FieldType = (int)customField.FieldType,
                Value = customField.Value,
            };
        }

        /// <summary>
        /// Only Field and Value are posted; the owning entity and menu are not part of this
        /// payload.
        /// </summary>
        public static CustomFieldPostDto MapToPostDto(this CustomField customField)
        {
            return new CustomFieldPostDto 
            {
            
                Field=customField.Field,
                Value= customField.Value
            
            };


        }
        /// <summary>
        /// FieldType is cast back to the enum without checking that the integer names a defined
        /// member. EntityId and OptionMenu are dropped.
        /// </summary>
        public static CustomFieldDto MapToDto(this CustomField customField)
        {
            return new CustomFieldDto
            {
                Field = customField.Field,                
                Value = customField.Value,
                FieldType = (Models.FieldConfiguration.FieldType)customField.FieldType
            };


        }
    }
}
