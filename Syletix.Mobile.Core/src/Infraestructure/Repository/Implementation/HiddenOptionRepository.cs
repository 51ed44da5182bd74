/*
 * Reads HiddenOption rows. GetWorkOrderTaskFields returns only the rows whose Id is one of ten
 * fixed values written into the query.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class HiddenOptionRepository : BaseRepository<HiddenOption>, IHiddenOptionRepository
    {
        public async Task<List<HiddenOption>> GetWorkOrderTaskFields()
        {            
            // A listed Id that has no row is simply absent from the result, so the list may hold
            // fewer than ten items.
            return await DbSet().Where(x => x.Id == 6 || x.Id == 7 || x.Id == 13 || x.Id == 14 || x.Id == 15 || x.Id == 16 || x.Id == 17 || x.Id == 18 || x.Id == 19 || x.Id == 55).ToListAsync();
        }
    }
}
