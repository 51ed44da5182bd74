/*
 * Minimal record of an integer id and its description text, with no JSON attributes.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Preventive
{
    public class PreventiveDto
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
