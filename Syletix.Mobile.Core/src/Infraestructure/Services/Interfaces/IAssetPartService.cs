/*
 * Looks up the parts of one asset by its id, on top of the common IBaseService members.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IAssetPartService : IBaseService
    {
        Task<List<PartDto>> GetByAssetId(int assetId);
    }
}
