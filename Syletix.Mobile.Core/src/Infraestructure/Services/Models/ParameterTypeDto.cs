/*
 * Describes a parameter type: an id, a description and five strings, matching the five Parameter
 * slots that ParameterDto carries per value.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class ParameterTypeDto
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public string Parameter1 { get; set; }

        public string Parameter2 { get; set; }

        public string Parameter3 { get; set; }

        public string Parameter4 { get; set; }

        public string Parameter5 { get; set; }
    }
}
