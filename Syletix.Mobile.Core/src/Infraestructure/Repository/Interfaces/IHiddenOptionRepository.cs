using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Options hidden for the signed-in user.
    /// </summary>
    public interface IHiddenOptionRepository : IBaseRepository<HiddenOption>
    {
    }
}
