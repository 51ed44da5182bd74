using Syletix.Mobile.Core.Infraestructure.Domain;
using System;
using SyleBex.Repository;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Work-request categories, keyed by Guid.
    /// </summary>
    public interface ICategoryRepository : IBaseRepository<Category>
    {
        Task<Category> GetById(Guid id);
    }
}
