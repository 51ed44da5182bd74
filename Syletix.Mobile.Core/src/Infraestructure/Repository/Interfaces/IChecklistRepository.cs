using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Checklists, kept until the server has received them.
    /// </summary>
    public interface IChecklistRepository : IBaseRepository<Checklist>
    {
        Task<List<Checklist>> GetAllUnsynchronized();

        Task RemoveAllSynchronized();
    }
}
