/*
 * Gives the ProductivityNew store two sync operations: listing rows still pending upload and
 * deleting rows already synchronized, both without parameters.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface IProductivityNewRepository : IBaseRepository<ProductivityNew>
    {
        Task<List<ProductivityNew>> GetAllUnsynchronized();
        Task RemoveAllSynchronized();
    }
}
