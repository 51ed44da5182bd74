/*
 * Reads Layout rows. GetAll sorts by Level and then by Sequence within each Level, so level 1
 * sequence 2 comes before level 2 sequence 1.
 */
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
	public class LayoutRepository : BaseRepository<Layout>, ILayoutRepository
	{ 
        public async Task<IList<Layout>> GetAll()
        {
            return await DbSet().OrderBy(l => l.Level).ThenBy(l => l.Sequence).ToListAsync();
        }
    }
}
