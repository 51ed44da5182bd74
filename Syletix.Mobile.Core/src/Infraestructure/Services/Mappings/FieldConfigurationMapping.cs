/*
 * Converts field configuration records from the server GET DTO to the stored record and from the
 * record to the view DTO, and builds a default view DTO for an option with no stored settings.
 * MapToDomain copies values as they are, while MapToDto turns stored integers into enums and
 * splits the stored option text into a list. The default path asks four private helpers for the
 * menu and the view, edit and required flags, each decided only by the option value.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using System;
using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Linq;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    /// <summary>
    /// Converts field visibility and edit settings, and supplies defaults for fields with no stored
    /// settings.
    /// </summary>
    public static class FieldConfigurationMapping
    {

        /// <summary>
        /// Copies every value unchanged, with no conversion. Unlike MapToDto there is no null
        /// check, so a null argument throws NullReferenceException on the first property read.
        /// </summary>
        public static FieldConfiguration MapToDomain(this FieldConfigurationGetDto fieldConfiguration)
        {
            return new FieldConfiguration
            {
                Field = fieldConfiguration.Field,
                Label = fieldConfiguration.Label,
                OptionMenu = fieldConfiguration.OptionMenu,
                CustomField = fieldConfiguration.CustomField,
                Type = fieldConfiguration.Type,
                Options = fieldConfiguration.Options,
                CategoryId = fieldConfiguration.CategoryId,
                CanEdit = fieldConfiguration.CanEdit,
                CanView = fieldConfiguration.CanView,
                Required = fieldConfiguration.Required
            };
        }
        public static FieldConfigurationDto MapToDto(this FieldConfiguration fieldConfiguration)
        {
            if (fieldConfiguration == null)
                return null;

            // Field: a custom field (CustomField has a value) always gets Option -1 instead of its
            // stored Field. Type: a null Type becomes FieldType 0. Options: built only when the
            // text is non-empty and Type is Select or SelectMultiple; a null Type fails both
            // comparisons, so it gives null. Example: Type Select with "Red; Blue" splits on ';'
            // into "Red" and " Blue", giving Descriptions "Red" and "Blue", each Id taken from the
            // hash code of the untrimmed piece.
            var result = new FieldConfigurationDto
            {
                Field = (Models.Option)(fieldConfiguration.CustomField.HasValue ? -1 : fieldConfiguration.Field),
                Label = fieldConfiguration.Label,
                OptionMenu = (Models.OptionMenu)fieldConfiguration.OptionMenu,
                CustomField = fieldConfiguration.CustomField,
                Type = (Models.FieldConfiguration.FieldType)(fieldConfiguration.Type ?? 0),
                Options = string.IsNullOrEmpty(fieldConfiguration.Options) || (fieldConfiguration.Type != (int)Models.FieldConfiguration.FieldType.Select && fieldConfiguration.Type != (int)Models.FieldConfiguration.FieldType.SelectMultiple) ? null : fieldConfiguration.Options.Split(';').Select(o => new Models.EntityDto { Id = o.GetHashCode(), Description = o.Trim() }).ToList(),
                Category = fieldConfiguration.CategoryId == null ? null : new Models.Category.CategoryDto { Id = fieldConfiguration.CategoryId.Value },
                CanView = fieldConfiguration.CanView,
                CanEdit = fieldConfiguration.CanEdit,
                Required = fieldConfiguration.Required
            };
            return result;
        }
  

        /// <summary>
        /// Default used when the server sent no configuration for an option: visible, editable, and
        /// required only for some fields.
        /// </summary>
        public static FieldConfigurationDto MapToDefaultFieldConfigurationDto(this Models.Option option)
        {
            // Label, Type, Options, CustomField and Category stay at their defaults. Example:
            // WRProject gives menu WorkRequest and Required true, while WRNumber gives WorkRequest
            // with Required false.
            var result = new FieldConfigurationDto()
            {
                Field = option,
                OptionMenu = GetOptionMenu(option),
                CanView = GetDefaultCanView(option),
                CanEdit = GetDefaultCanEdit(option),
                Required = GetDefaultRequired(option)
            };
            return result;
        }
        /// <summary>
        /// Only work-request fields belong to a menu; every other option maps to None.
        /// </summary>
        private static Models.OptionMenu GetOptionMenu(Models.Option option)
        {
            switch (option)
            {

                case Models.Option.WRNumber:
                case Models.Option.WRPetitioner:
                case Models.Option.WRUrgencyLevel:
                case Models.Option.WRGenerationDate:
                case Models.Option.WRRequiredDate:
                case Models.Option.WRDetails:
				case Models.Option.WRCommentsSolution:
                case Models.Option.WRAttendant:
				case Models.Option.WRProject:
				case Models.Option.WRShift:
				case Models.Option.WRArea:
				case Models.Option.WRAssetStop:
					return Models.OptionMenu.WorkRequest;

                default:
                    return Models.OptionMenu.None;
            }
        }
        /// <summary>
        /// Returns true whatever the option, so a default field is always shown.
        /// </summary>
        private static bool GetDefaultCanView(Models.Option option)
        {
            return true; ;
        }

        private static bool GetDefaultCanEdit(Models.Option option)
        {
            return true;
        }

        /// <summary>
        /// Generation date, required date and project are required by default.
        /// </summary>
        private static bool GetDefaultRequired(Models.Option option)
        {
            // A work-request option not listed here, such as WRNumber or WRDetails, falls to
            // default and is optional.
            switch (option)
            {
                case Models.Option.WRGenerationDate:
                case Models.Option.WRRequiredDate:
                case Models.Option.WRProject:
                    return true;
                default:
                    return false;
            }
        }
    }
}
