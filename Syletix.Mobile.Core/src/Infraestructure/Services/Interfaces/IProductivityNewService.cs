/*
 * List, load, save and delete operations for ProductivityNewDto records keyed by integer id; the
 * list view uses ProductivityNewListItem instead of the full DTO.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IProductivityNewService : IBaseService
    {
        Task<List<ProductivityNewListItem>> GetList();

        Task<ProductivityNewDto> GetById(int id);

        Task Delete(int id);

        Task Save(ProductivityNewDto productivityNewDto);
    }
}
