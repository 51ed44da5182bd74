/*
 * Loads the parts of one asset by filtering AssetPart on AssetId. The result has no ordering and
 * is an empty list when nothing matches.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class AssetPartRepository : BaseRepository<AssetPart>, IAssetPartRepository
    {
        public async Task<List<AssetPart>> GetByAssetId(int assetId)
        {
            return await DbSet().Where(x => x.AssetId == assetId).ToListAsync();
        }
    }
}
