/*
 * Supply lookups: tools with no input, supplies for an asset, and supplies for one asset, part and
 * task combination.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ISupplyService : IBaseService
    {
        Task<List<SupplyDto>> GetTools();

        Task<List<SupplyDto>> GetSupplies(int assetId);

        Task<IList<SupplyDto>> GetByStructure(int assetId, int partId, int taskId);
    }
}
