using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class DetailChecklistRepository : BaseRepository<ChecklistDetail>, IDetailChecklistRepository
    {
        public async Task<List<ChecklistDetail>> GetAllByChecklistId(int checklistId)
        {
            // ConfigureAwait(false) lets the result continue off the caller's context.
            return await DbSet().Where(w => w.ChecklistId == checklistId).ToListAsync().ConfigureAwait(false);
        }

        public Task<List<ChecklistDetail>> GetAllUnsynchronized()
        {
            // Anything not Synchronized counts, so every pending state is returned.
            return DbSet().Where(w => w.State != SynchronizationState.Synchronized).ToListAsync();
        }

        public Task<List<ChecklistDetail>> GetAvailableAssets(int day, int checklistId)
        {
            // Ordered by the asset description text, not its id.
            return DbSet().Where(w => w.ChecklistId == checklistId && w.Day == day).OrderBy(o => o.Asset).ToListAsync();
        }

        /// <summary>
        /// One id per matching detail, so a checklist with several details for the asset shows up
        /// more than once.
        /// </summary>
        public async Task<IList<int>> GetChecklistIdByAssetId(int assetId)
        {
            return (await DbSet().Where(w => w.AssetId == assetId).ToListAsync()).Select(w=>w.ChecklistId).ToList();
        }

        public async Task<IList<ChecklistDetail>> GetDetailsNotFinishedByAssetId(int assetId)
        {
            // A null Realized means the detail is not finished yet.
            return await DbSet().Where(w => w.AssetId == assetId && w.Realized == null).ToListAsync();
        }

        /// <summary>
        /// Busca el primer elemento de la lista de detalles
        /// </summary>
        /// <param name="checklistId">Identificador del checklist</param>
        /// <returns>Primer elemento encontrado</returns>
        public async Task<ChecklistDetail> GetFirstItem(int checklistId)
        {
            // Gives no ordering, so which of several matching details comes back is not fixed;
            // null when there are none.
            return await DbSet().FirstOrDefaultAsync(d => d.ChecklistId == checklistId);
        }

        /// <summary>
        /// Pre-filtro de detalles de checklist
        /// </summary>
        /// <param name="checklistId">Identificador del checklist</param>
        /// <param name="year">Año</param>
        /// <param name="month">Mes</param>
        /// <returns>Lista de detalles de checklist</returns>
        public async Task<IList<ChecklistDetail>> GetPreFilter(int checklistId, int year, int month)
        {
            //Si la fecha de búsqueda es el actual, mostrar los que estén pendiete del inicio del mes hasta la fecha actual
            if (DateTime.Today.Year == year && DateTime.Today.Month == month)
            {
                // In the current month only days up to today are listed; e.g. on the 12th, days 1
                // to 12. Any other month gets every day of the checklist.
                return await DbSet().Where(d => d.ChecklistId == checklistId && d.Day <= DateTime.Today.Day)
                    .OrderBy(d => d.Day).ToListAsync();
            }
            else
            {
                return await DbSet().Where(d => d.ChecklistId == checklistId)
                    .OrderBy(d => d.Day).ToListAsync();
            }
        }

        public async Task<IList<ChecklistDetail>> GetPreFilterByQRKey(int checklistId, string qrKey, int year, int month)
        {
            //Si la fecha de búsqueda es el actual, mostrar los que estén pendiete del inicio del mes hasta la fecha actual
            if (DateTime.Today.Year == year && DateTime.Today.Month == month)
            {
                // Only details with no work order are listed, matched by the scanned key against
                // AssetKey.
                return await DbSet().Where(d => d.ChecklistId == checklistId && (d.AssetKey == qrKey) && d.Day <= DateTime.Today.Day && d.WorkOrderId == null)
                    .OrderBy(d => d.Day).ToListAsync();
            }
            else
            {
                return await DbSet().Where(d => d.ChecklistId == checklistId && (d.AssetKey == qrKey) && d.WorkOrderId == null)
                    .OrderBy(d => d.Day).ToListAsync();
            }
        }

        /// <summary>
        /// Busca los detalles que están pendientes del formulario checklist para ser mostrados en la vista
        /// </summary>
        /// <param name="checklistId">Identificador del checklist</param>
        /// <param name="assetId">Identificador del activo</param>
        /// <param name="year">Año del filtro</param>
        /// <param name="month">Mes del filtro</param>
        /// <returns>Detalle pendiente del checklist</returns>
        public async Task<ChecklistDetail> GetFilter(int checklistId, int assetId, int year, int month)
        {
            //Si la fecha de búsqueda es el actual, mostrar los que estén pendiete del inicio del mes hasta la fecha actual
            if (DateTime.Today.Year == year && DateTime.Today.Month == month)
            {
                // Returns the earliest-day detail that has no work order; null when all have one
                // or none match.
                return await DbSet().Where(d => d.ChecklistId == checklistId && d.Day <= DateTime.Today.Day && d.AssetId == assetId)
                    .OrderBy(d => d.Day).FirstOrDefaultAsync(d => d.WorkOrderId == null);
            }
            else
            {
                return await DbSet().Where(d => d.ChecklistId == checklistId && d.AssetId == assetId)
                     .OrderBy(d => d.Day).FirstOrDefaultAsync(d => d.WorkOrderId == null);
            }
        }

        /// <summary>
        /// Busca los detalles de checklist
        /// </summary>
        /// <param name="checklistId">Identificador del checklist</param>
        /// <param name="assetId">Identificador del activo</param>
        /// <param name="day">Día para buscar</param>
        /// <returns>Lista de detalles de checklist</returns>
        public async Task<List<ChecklistDetail>> GetDetails(int checklistId, int? assetId, int day)
        {
            // Without an asset id, every asset's details for that day are returned.
            if (assetId != null)
            {
                return await DbSet().Where(d => d.ChecklistId == checklistId && d.AssetId == assetId.Value && d.Day == day).ToListAsync();
            }
            else
            {
                return await DbSet().Where(d => d.ChecklistId == checklistId && d.Day == day).ToListAsync();
            }
        }

        public async Task<List<Asset>> GetAssets(int checklistId)
        {
            // Loads every detail of the checklist, then groups in memory.
            List<ChecklistDetail> details = await DbSet().Where(d => d.ChecklistId == checklistId).ToListAsync();
            // One Asset per AssetId, built from the first detail's Asset and AssetKey columns;
            // they are not read from the Asset table.
            return details.GroupBy(x => x.AssetId).Select(y => y.First()).Select(d => new Asset { Id = d.AssetId, Description = d.Asset, Key = d.AssetKey }).ToList();
        }

        public async Task RemoveAllSynchronized()
        {
            // Unsynchronized details are kept so pending work is not lost.
            await this.Remove(w => w.State == SynchronizationState.Synchronized);
        }

        public async Task RemoveAllByChecklistId(int checklistId)
        {
            // Deletes whatever the sync state, pending details included.
            await this.Remove(w => w.ChecklistId == checklistId);
        }
    }
}
