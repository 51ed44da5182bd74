/*
 * Reads and deletes attachments that point at other records through a pair of entity type id and
 * entity id. Separate paths handle rows not yet synchronized and removal by AttachmentId.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class AttachmentRepository : BaseRepository<Attachment>, IAttachmentRepository
    {
        /// <summary>
        /// Matches both fields, so an EntityId alone never pulls in rows of another entity type.
        /// </summary>
        public async Task<List<Attachment>> GetAllByEntity(int entityId, int entityTypeId)
        {
            return await DbSet().Where(w => w.EntityId == entityId && w.EntityTypeId == entityTypeId).ToListAsync();
        }

        public async Task<List<Attachment>> GetAllByEntityType(int entityTypeId)
        {
            return await DbSet().Where(w => w.EntityTypeId == entityTypeId).ToListAsync();
        }

        public async Task<List<Attachment>> GetAllUnsynchronizedByEntityType(int entityTypeId)
        {
            // Any State other than Synchronized counts as pending here.
            return await DbSet().Where(w => w.EntityTypeId == entityTypeId && w.State != SynchronizationState.Synchronized).ToListAsync();
        }

        public async Task<bool> Exists(int id)
        {
            // Checks the Id column, not the AttachmentId column that RemoveByAttachmentId filters
            // on.
            return await DbSet().FirstOrDefaultAsync(a => a.Id == id) != null;
        }

        public async Task RemoveAllSynchronizedByEntityType(int entityTypeId)
        {
            // Rows of the type in any other state are left untouched.
            await Remove(w => w.EntityTypeId == entityTypeId && w.State == SynchronizationState.Synchronized);
        }

        /// <summary>
        /// The parameters take the entity type first and the entity id second, the reverse of
        /// GetAllByEntity, so check the argument order at call sites.
        /// </summary>
        public async Task RemoveAllByEntityId(int entityTypeId, int entityId)
        {
            await Remove(w => w.EntityTypeId == entityTypeId && w.EntityId == entityId);
        }

        public async Task RemoveByAttachmentId(int id)
        {
            await Remove(w => w.AttachmentId == id);
        }
    }
}
