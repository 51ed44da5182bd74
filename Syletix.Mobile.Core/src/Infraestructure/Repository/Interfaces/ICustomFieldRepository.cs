using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Custom field values, per option menu and entity.
    /// </summary>
    public interface ICustomFieldRepository : IBaseRepository<CustomField>
    {
        Task<IList<CustomField>> GetByOptionMenu(int optionMenu);

        Task<IList<CustomField>> GetByEntityId(int optionMenu, int entityId);

        /// <summary>
        /// Deletes the fields of the option menu except those of the entities in doNotRemove.
        /// </summary>
        Task RemoveAll(IEnumerable<int> doNotRemove, OptionMenu optionMenu);

        Task RemoveByEntityId(int optionMenu, int entityId);
    }
}
