using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Local work orders, keeping unsent ones until a sync succeeds.
    /// </summary>
    public interface IWorkOrderRepository : IBaseRepository<WorkOrder>
    {
        /// <summary>
        /// Removes work orders already synchronized so the next download does not duplicate them.
        /// </summary>
        Task RemoveAllSynchronized();

        /// <summary>
        /// Se obtiene un listado de ordenes sin sincronizar
        /// </summary>
        /// <returns></returns>
        Task<List<WorkOrder>> GetAllUnsynchronized();
    }
}
