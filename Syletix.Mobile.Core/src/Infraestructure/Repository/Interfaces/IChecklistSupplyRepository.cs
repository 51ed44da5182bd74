using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Supplies of each checklist detail.
    /// </summary>
    public interface IChecklistSupplyRepository : IBaseRepository<ChecklistSupply>
    {
        Task<IList<ChecklistSupply>> GetByChecklistDetailId(int checklistDetailId);

        /// <summary>
        /// Deletes every checklist supply except those of the detail ids in doNotRemove.
        /// </summary>
        Task RemoveAll(IEnumerable<int> doNotRemove);
    }
}
