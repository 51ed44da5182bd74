using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Attachments of work orders, tasks and work requests, keyed by entity type and id.
    /// </summary>
    public interface IAttachmentRepository : IBaseRepository<Attachment>
    {
        Task<List<Attachment>> GetAllByEntity(int entityId, int entityTypeId);

        Task<List<Attachment>> GetAllByEntityType(int entityTypeId);

        Task<List<Attachment>> GetAllUnsynchronizedByEntityType(int entityTypeId);

        Task<bool> Exists(int id);

        Task RemoveAllSynchronizedByEntityType(int entityTypeId);

        Task RemoveAllByEntityId(int entityTypeId, int entityId);

        Task RemoveByAttachmentId(int id);
    }
}
