/*
 * Declares asynchronous storage for Notified records beyond the base repository: an insert, and an
 * int lookup keyed by an entity's runtime Type.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    public interface INotifiedRepository : IBaseRepository<Notified>
    {
        /// <summary>
        /// Takes a System.Type, not an instance or a name, so callers pass something like
        /// typeof(Supply).
        /// </summary>
        Task<int> GetLastNotifiedEntityId(Type entity);

        Task Insert(Notified notified);
    }
}
