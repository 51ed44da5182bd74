/*
 * Stores generated work orders along with each one's synchronization state. Unsynchronized rows
 * are fetched for sending, synchronized ones can be purged, and RemoveAll trims the table down to
 * a given set of Guids.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class GenerateWorkOrderRepository : BaseRepository<GenerateWorkOrder>, IGenerateWorkOrderRepository
    {
        public Task<List<GenerateWorkOrder>> GetAllUnsynchronized()
        {
            // Any state other than Synchronized counts as pending here.
            return DbSet().Where(w => w.State != SynchronizationState.Synchronized).ToListAsync();
        }

        public Task<GenerateWorkOrder> GetByGuid(Guid guid)
        {
            return DbSet().Where(w => w.Guid == guid).FirstOrDefaultAsync();
        }

        public async Task RemoveAllSynchronized()
        {
            await Remove(w => w.State == SynchronizationState.Synchronized);
        }

        public async Task RemoveAll(IEnumerable<System.Guid> doNotRemove)
        {
            // Elimina aquellos registros queno se encuentran el la lista que se le pasa como parámetro
            if (doNotRemove.Count() > 0)
            {
                // Each Guid is quoted and joined into the statement, so keeping a and b gives
                // DELETE FROM GenerateWorkOrder WHERE Guid NOT IN ('a','b'). An empty list skips
                // this and calls the parameterless RemoveAll instead.
                await _db.RunInTransactionAsync((_db) =>
                {
                    _db.Execute($"DELETE FROM GenerateWorkOrder WHERE Guid NOT IN ({string.Join(",", doNotRemove.Select(x => "'" + x.ToString() + "'"))})");
                });
            }
            else
            {
                await RemoveAll();
            }
        }
    }
}
