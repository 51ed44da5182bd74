/*
 * Copies label configuration between the server GET payload, the LabelConfiguration domain entity
 * and the LabelConfigurationDto view model. The same thirteen properties are passed one to one in
 * each direction, with no conversion.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class LabelMapping
    {
        /// <summary>
        /// A null payload gives null rather than an empty configuration with blank labels.
        /// </summary>
        public static LabelConfiguration MapToDomain(this LabelConfigurationGetDto label)
        {
            if (label == null)
                return null;
            return new LabelConfiguration()
            {
                Asset=label.Asset,
                Assets=label.Assets,
                Part=label.Part,
                Parts=label.Parts,
                Task=label.Task,
                Tasks=label.Tasks,
                Project=label.Project,
                Shift=label.Shift,
                Area=label.Area,
                Layout=label.Layout,
                StartDate=label.StartDate,
                EndDate=label.EndDate,
                Attendant=label.Attendant
            };
        }

        /// <summary>
        /// A null entity gives null, matching MapToDomain, so a missing configuration stays missing
        /// through both steps instead of becoming an empty DTO.
        /// </summary>
        public static LabelConfigurationDto MapToDto(this LabelConfiguration label)
        {
            if (label == null)
                return null;

            return new LabelConfigurationDto
            {
                Asset = label.Asset,
                Assets = label.Assets,
                Part = label.Part,
                Parts = label.Parts,
                Task = label.Task,
                Tasks = label.Tasks,
                Project = label.Project,
                Shift = label.Shift,
                Area = label.Area,
                Layout = label.Layout,
                StartDate=label.StartDate,
                EndDate=label.EndDate,
                Attendant = label.Attendant
            };
        }
    }
}
