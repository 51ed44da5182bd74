/*
 * Adds one Traceable query keyed by asset and part ids, the two-id counterpart of the supply
 * lookup that also takes a task id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface ITraceableRepository : IBaseRepository<Traceable>
    {
        Task<List<Traceable>> GetByStructure(int assetId, int partId);
    }
}
