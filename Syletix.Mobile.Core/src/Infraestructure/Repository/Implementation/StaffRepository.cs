/*
 * Looks up Staff rows by supplier or by the attendant flag, returning the matches as lists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class StaffRepository : BaseRepository<Staff>, IStaffRepository
    {
        /// <summary>
        /// SupplierId is nullable; staff with no supplier are never returned, and an id with no
        /// matches gives an empty list.
        /// </summary>
        public async Task<IList<Staff>> GetBySupplierId(int supplierId)
        {
            return await DbSet()
                .Where(x => x.SupplierId != null && x.SupplierId == supplierId)
                .ToListAsync();
        }

        public async Task<IList<Staff>> GetAttendants()
        {
            return await DbSet()
                .Where(s => s.IsAttendant)
                .ToListAsync();
        }
    }
}
