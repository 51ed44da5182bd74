/*
 * Fetches the detail rows of one category by matching CategoryId against a Guid. The rows come
 * back unordered, and the result is an empty list when none match.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class CategoryDetailRepository : BaseRepository<CategoryDetail>, ICategoryDetailRepository
    {
        public async Task<IList<CategoryDetail>> GetByCategoryId(Guid categoryId)
        {
            return await DbSet().Where(d => d.CategoryId == categoryId).ToListAsync();
        }
    }
}
