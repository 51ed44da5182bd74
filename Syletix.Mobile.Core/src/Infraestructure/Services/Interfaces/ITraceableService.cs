/*
 * Returns traceable items for one asset and part pair; ISupplyService.GetByStructure takes the
 * same pair plus a task id.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ITraceableService : IBaseService
    {
        Task<List<TraceableDto>> GetByStructure(int assetId, int partId);
    }
}
