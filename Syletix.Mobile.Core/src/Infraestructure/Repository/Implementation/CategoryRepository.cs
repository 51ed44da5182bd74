/*
 * Looks up a single category by its Guid Id and yields null when no row matches.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class CategoryRepository : BaseRepository<Category>, ICategoryRepository
    {
        public async Task<Category> GetById(Guid id)
        {
            return await DbSet().FirstOrDefaultAsync(c => c.Id == id);
        }
    }
}
