using Syletix.Mobile.Core.Infraestructure.Domain;
using System;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Work orders to be generated from work requests, linked to them by Guid.
    /// </summary>
    public interface IGenerateWorkOrderRepository : IBaseRepository<GenerateWorkOrder>
    {
        Task<List<GenerateWorkOrder>> GetAllUnsynchronized();

        Task RemoveAllSynchronized();

        /// <summary>
        /// Deletes every record except the Guids in doNotRemove.
        /// </summary>
        Task RemoveAll(IEnumerable<Guid> doNotRemove);
    }
}
