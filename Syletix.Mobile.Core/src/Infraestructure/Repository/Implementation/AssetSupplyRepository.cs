/*
 * Returns the supplies of one asset, filtered on AssetId and handed back as an unordered IList.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class AssetSupplyRepository : BaseRepository<AssetSupply>, IAssetSupplyRepository
    {
        public async Task<IList<AssetSupply>> GetByAssetId(int assetId)
        {
            return await DbSet().Where(a => a.AssetId == assetId).ToListAsync();
        }
    }
}
