/*
 * Asset is the only member and equals 0, the default of an unset EntityType.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public enum EntityType
    {
        Asset = 0
    }
}
