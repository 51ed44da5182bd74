using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Local asset catalog.
    /// </summary>
    public interface IAssetRepository : IBaseRepository<Asset>
    {
        /// <summary>
        /// A null or empty layout list means no layout filter.
        /// </summary>
        Task<List<Asset>> GetAll(bool onlyShowInWorkRequest, IEnumerable<string> layout = null);

        Task<Asset> GetByKey(string key);
    }
}
