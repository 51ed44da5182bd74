/*
 * Adds ProductivityNewDetail queries and deletions scoped by the parent ProductivityNew id, plus a
 * bulk removal of rows already synchronized.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IProductivityNewDetailRepository : IBaseRepository<ProductivityNewDetail>
    {
        Task<List<ProductivityNewDetail>> GetAllByProductivityNewId(int productivityNewId);

        Task RemoveAllSynchronized();

        /// <summary>
        /// Takes the same parent key as GetAllByProductivityNewId, so one id both reads and clears
        /// a parent's details.
        /// </summary>
        Task RemoveByProductivityNewId(int productivityNewId);
    }
}
