using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// System parameters of the site.
    /// </summary>
    public interface ISystemConfigurationRepository : IBaseRepository<SystemConfiguration>
    {
    }
}
