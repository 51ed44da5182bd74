using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Answers of the checklist details.
    /// </summary>
    public interface IAnswerByDetailChecklistRepository : IBaseRepository<ChecklistDetailAnswer>
    {
        Task<List<ChecklistDetailAnswer>> GetAllByDetailId(int id);

        /// <summary>
        /// Deletes the answers of every detail except the ids in doNotRemove.
        /// </summary>
        Task RemoveAll(IEnumerable<int> doNotRemove);
    }
}
