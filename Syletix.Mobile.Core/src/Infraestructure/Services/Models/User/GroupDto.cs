/*
 * Extends EntityDto with a single IsAdministrator flag and declares no JSON mappings.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public class GroupDto : EntityDto
    {
        public bool IsAdministrator { get; set; }
    }
}
