/*
 * Returns synchronization list items, a type from the Syletix.Mobile.Core.Models namespace rather
 * than the service models.
 */
using Syletix.Mobile.Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ISynchronizationService : IBaseService
    {
        Task<IList<SynchronizationListItem>> GetList();
    }
}
