using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Extra tasks added to a work order in the field, stored apart from the planned tasks.
    /// </summary>
    public interface IWorkOrderComplementaryTaskRepository : IBaseRepository<WorkOrderComplementaryTask>
    {
        /// <summary>
        /// Se obtienen las tareas adicionales de una orden de trabajo, no se envian los estados finalizar o reportar
        /// </summary>
        /// <param name="workOrderId"></param>
        /// <param name="finalized">Incluir tareas finalizadas del tecnico</param>
        /// <returns></returns>
        Task<List<WorkOrderComplementaryTask>> GetByWorkOrderId(
            int workOrderId, bool finalized);

        /// <summary>
        /// Drops complementary tasks already synchronized; pending ones stay.
        /// </summary>
        Task RemoveAllSynchronized();

        /// <summary>
        /// Deletes every complementary task of one work order, synchronized or not.
        /// </summary>
        Task RemoveByWorkOrderId(int workOrderId);

        /// <summary>
        /// Complementary tasks still waiting to be uploaded.
        /// </summary>
        Task<List<WorkOrderComplementaryTask>> GetAllUnsynchronized();
    }
}
