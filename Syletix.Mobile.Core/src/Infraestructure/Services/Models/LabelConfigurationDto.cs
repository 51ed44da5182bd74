/*
 * Plain set of thirteen string labels with no serializer attributes, holding the same fields that
 * LabelConfigurationGetDto maps from camelCase JSON keys.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class LabelConfigurationDto
    {
        public string Asset { get; set; }

        public string Assets { get; set; }

        public string Part { get; set; }

        public string Parts { get; set; }

        public string Task { get; set; }

        public string Tasks { get; set; }

        public string Project { get; set; }

        public string Shift { get; set; }

        public string Area { get; set; }

        public string Layout { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string Attendant { get; set; }
    }
}
