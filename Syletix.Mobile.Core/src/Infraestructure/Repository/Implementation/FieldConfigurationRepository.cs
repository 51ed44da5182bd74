/*
 * Reads field configuration rows in which a null CategoryId marks a shared row and a set
 * CategoryId ties a row to one category. Option-menu lookups see only shared rows, while category
 * lookups combine shared rows with those of the given category.
 */
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
	public class FieldConfigurationRepository : BaseRepository<FieldConfiguration>, IFieldConfigurationRepository
	{
		public async Task<IList<FieldConfiguration>> GetByOptionMenu(int optionMenu)
		{
			return await DbSet()
				.Where(f => f.OptionMenu == optionMenu && f.CategoryId == null)
				.ToListAsync();
		}

		public async Task<FieldConfiguration> GetFieldByOptionMenu(int optionMenu, int field)
		{
			return await DbSet()
				.Where(f => f.OptionMenu == optionMenu && f.Field == field && f.CategoryId == null)
				.FirstOrDefaultAsync();
		}

		public async Task<IList<FieldConfiguration>> GetByCategoryId(Guid categoryId)
		{
			// A field may come back twice here, once as a shared row and once for categoryId.
			return await DbSet()
				.Where(f => (f.CategoryId == null) || (f.CategoryId != null && f.CategoryId == categoryId))
				.ToListAsync();
		}

        public async Task<FieldConfiguration> GetFieldByCategoryId(Guid categoryId, int field)
        {
            // Descending CategoryId order puts the categoryId row ahead of the shared row wherever
            // nulls sort lowest, so FirstOrDefault returns the category-specific row when both
            // exist.
            return await DbSet()
                .OrderByDescending(f => f.CategoryId)
                .Where(f => ((f.CategoryId == null) || (f.CategoryId != null && f.CategoryId == categoryId)) && f.Field == field)
                .FirstOrDefaultAsync();
        }
    }
}
