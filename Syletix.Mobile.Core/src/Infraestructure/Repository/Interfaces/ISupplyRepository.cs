/*
 * Adds two Supply queries: a list narrowed by the isTool flag, and a lookup keyed by asset, part
 * and task ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface ISupplyRepository : IBaseRepository<Supply>
    {
        /// <summary>
        /// All Supplies
        /// </summary>
        /// <returns></returns>
        Task<List<Supply>> GetAll(bool isTool);

        /// <summary>
        /// The three ids form one structural key; ITraceableRepository.GetByStructure uses only the
        /// asset and part ids.
        /// </summary>
        Task<IList<Supply>> GetByStructure(int assetId, int partId, int taskId);
    }
}
