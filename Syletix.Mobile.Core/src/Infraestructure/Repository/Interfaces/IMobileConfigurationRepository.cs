using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Mobile options of the signed-in user.
    /// </summary>
    public interface IMobileConfigurationRepository : IBaseRepository<MobileConfiguration>
    {
    }
}
