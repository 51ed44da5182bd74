using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Parts of each asset.
    /// </summary>
    public interface IAssetPartRepository : IBaseRepository<AssetPart>
    {
        Task<List<AssetPart>> GetByAssetId(int assetId);
    }
}
