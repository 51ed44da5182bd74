using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// User groups.
    /// </summary>
    public interface IGroupRepository : IBaseRepository<Group>
    {
        /// <summary>
        /// Sorted by Description.
        /// </summary>
        Task<List<Group>> GetAll();
    }
}
