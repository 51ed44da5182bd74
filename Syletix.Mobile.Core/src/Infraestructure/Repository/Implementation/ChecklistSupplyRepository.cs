using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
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
    }
}
