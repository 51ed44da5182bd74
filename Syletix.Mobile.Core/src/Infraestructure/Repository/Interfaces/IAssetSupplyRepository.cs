using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Supplies linked to each asset.
    /// </summary>
    public interface IAssetSupplyRepository : IBaseRepository<AssetSupply>
    {
        Task<IList<AssetSupply>> GetByAssetId(int assetId);
    }
}
