using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Planned tasks of work orders as stored on the device.
    /// </summary>
    public interface IWorkOrderTaskRepository : IBaseRepository<WorkOrderTask>
    {
        /// <summary>
        /// Se obtienen las tareas de una orden de trabajo, no se envian los estados finalizar o reportar
        /// </summary>
        /// <param name="workOrderId"></param>
        /// <param name="finalized">Incluir tareas finalizadas del tecnico</param>
        /// <returns></returns>
        Task<List<WorkOrderTask>> GetByWorkOrderId(int workOrderId, bool finalized);

        /// <summary>
        /// Lists the work orders that have at least one task on the given asset.
        /// </summary>
        Task<IList<int>> GetWorkOrderIdByAssetId(int assetId);

        /// <summary>
        /// Deletes tasks already sent; unsent tasks stay so field work is not lost.
        /// </summary>
        Task RemoveAllSynchronized();

        /// <summary>
        /// Removes all tasks of one work order regardless of sync state.
        /// </summary>
        Task RemoveByWorkOrderId(int workOrderId);

        /// <summary>
        /// Se obtiene un listado de tareas sin sincronizar
        /// </summary>
        /// <returns></returns>
        Task<List<WorkOrderTask>> GetAllUnsynchronized();
    }
}
