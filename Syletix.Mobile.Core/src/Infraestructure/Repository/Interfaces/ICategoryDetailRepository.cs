using Syletix.Mobile.Core.Infraestructure.Domain;
using System;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Details (layouts, asset types, urgencies, projects) of each work-request category.
    /// </summary>
    public interface ICategoryDetailRepository : IBaseRepository<CategoryDetail>
    {
        Task<IList<CategoryDetail>> GetByCategoryId(Guid categoryId);
    }
}
