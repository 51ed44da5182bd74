/*
 * Lists suppliers as SupplierDto items, plus the shared IBaseService members.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ISupplierService : IBaseService
    {
        Task<List<SupplierDto>> GetAll();
    }
}
