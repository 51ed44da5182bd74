/*
 * Returns Traceable rows that belong to one asset and part pair, matched on both ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Linq;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class TraceableRepository : BaseRepository<Traceable>, ITraceableRepository
    {
        /// <summary>
        /// Both ids must match exactly; for example assetId 3 and partId 8 skip a row with AssetId
        /// 3 and PartId 9.
        /// </summary>
        public async Task<List<Traceable>> GetByStructure(int assetId, int partId)
        {
            return await DbSet().Where(x =>
                x.AssetId == assetId &&
                x.PartId == partId)
                .ToListAsync();
        }
    }
}
