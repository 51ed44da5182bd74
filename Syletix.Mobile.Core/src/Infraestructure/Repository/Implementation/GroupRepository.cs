/*
 * Reads Group rows. GetAll returns every group in ascending Description order, so callers get them
 * sorted without sorting again.
 */
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
	public class GroupRepository : BaseRepository<Group>, IGroupRepository
	{
		public async Task<List<Group>> GetAll()
		{
			return await DbSet().OrderBy(o => o.Description).ToListAsync();
		}
	}
}
