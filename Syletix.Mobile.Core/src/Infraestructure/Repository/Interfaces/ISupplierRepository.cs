/*
 * Adds a parameterless GetAll to the base Supplier repository, returning the suppliers as a List.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface ISupplierRepository : IBaseRepository<Supplier>
    {
        Task<List<Supplier>> GetAll();
    }
}
