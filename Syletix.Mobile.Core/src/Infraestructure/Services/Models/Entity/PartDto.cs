/*
 * Extends EntityDto with one Traceable flag and declares no JSON name mappings.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class PartDto : EntityDto
    {
        public bool Traceable { get; set; }
    }
}
