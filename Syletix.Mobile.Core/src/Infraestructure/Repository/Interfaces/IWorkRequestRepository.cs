using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Work requests captured offline and the ones pending or granted authorization.
    /// </summary>
    public interface IWorkRequestRepository : IBaseRepository<WorkRequest>
    {
        Task<List<WorkRequest>> GetAllUnsynchronized();

        /// <summary>
        /// Obtiene el listado de requerimientos aprobadas
        /// </summary>
        /// <returns></returns>
        Task<List<WorkRequest>> GetAllAuthorized();

        /// <summary>
        /// Requests still waiting for the user's authorization decision.
        /// </summary>
        Task<List<WorkRequest>> GetAllToAuthorize();

        /// <summary>
        /// Eliminar requerimientos ya sincronizadas
        /// </summary>
        /// <returns></returns>
        Task RemoveAllSynchronized();
    }
}
