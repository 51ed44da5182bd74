/*
 * Reads Parameter rows filtered by their TypeId string, either as a list sorted by Description or
 * as the single entry flagged as default.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class ParameterRepository : BaseRepository<Parameter>, IParameterRepository
    {
        public async Task<List<Parameter>> GetAll(string parameterType)
        {
            return await DbSet()
                .Where(w => w.TypeId == parameterType)
                .OrderBy(o => o.Description)
                .ToListAsync();
        }

        /// <summary>
        /// Returns null when the type has no row with IsDefault set; if several rows are flagged,
        /// whichever the query yields first is returned.
        /// </summary>
        public async Task<Parameter> GetDefault(string parameterType)
        {
            return await DbSet()
                .FirstOrDefaultAsync(w => w.TypeId == parameterType && w.IsDefault);
        }
    }
}
