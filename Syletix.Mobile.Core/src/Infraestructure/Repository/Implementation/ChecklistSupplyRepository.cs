/*
 * Reads and deletes checklist supplies through the base repository's DbSet and Remove, picking
 * rows by the checklist detail they belong to.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class ChecklistSupplyRepository : BaseRepository<ChecklistSupply>, IChecklistSupplyRepository
    {
        public async Task<IList<ChecklistSupply>> GetByChecklistDetailId(int checklistDetailId)
        {
            // Returns an empty list when the detail has no supplies.
            return await DbSet().Where(s => s.ChecklistDetailId == checklistDetailId).ToListAsync();
        }

        public async Task RemoveAll(IEnumerable<int> doNotRemove)
        {
            var kept = doNotRemove.ToList();
            // Deletes each supply whose ChecklistDetailId is not in the list, so an empty list
            // deletes every supply.
            await Remove(s => !kept.Contains(s.ChecklistDetailId));
        }
    }
}
