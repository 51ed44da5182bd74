/*
 * Finds Supply rows either as general items bound to no asset, part or task, or as items bound to
 * one exact asset, part and task triple.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Linq;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class SupplyRepository : BaseRepository<Supply>, ISupplyRepository
    {
        /// <summary>
        /// isTool selects tools or non-tools; any row with AssetId, PartId or TaskId set is left
        /// out.
        /// </summary>
        public async Task<List<Supply>> GetAll(bool isTool)
        {
            return await DbSet()
                .Where(x => x.IsTool == isTool && x.AssetId == null && x.PartId == null && x.TaskId == null)
                .ToListAsync();
        }

        /// <summary>
        /// All three ids must match; the array from ToArrayAsync is returned as the IList result.
        /// </summary>
        public async Task<IList<Supply>> GetByStructure(int assetId, int partId, int taskId)
        {
            return await DbSet().Where(x =>
                x.AssetId == assetId &&
                x.PartId == partId &&
                x.TaskId == taskId)
                .ToArrayAsync();
        }
    }
}
