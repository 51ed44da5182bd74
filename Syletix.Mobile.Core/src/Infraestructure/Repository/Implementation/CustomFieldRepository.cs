/*
 * Stores custom fields grouped by an OptionMenu number and an owning EntityId. It reads and
 * deletes them per menu or per entity, and it prunes a menu while keeping a given set of entities.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class CustomFieldRepository : BaseRepository<CustomField>, ICustomFieldRepository
    {
        public async Task<IList<CustomField>> GetByOptionMenu(int optionMenu)
        {
            return await DbSet().Where(c => c.OptionMenu == optionMenu).ToListAsync();
        }

        public async Task<IList<CustomField>> GetByEntityId(int optionMenu, int entityId)
        {
            return await DbSet().Where(c => c.OptionMenu == optionMenu && c.EntityId == entityId).ToListAsync();
        }

        /// <summary>
        /// The enum is cast to int to match the integer OptionMenu column.
        /// </summary>
        public async Task RemoveAll(IEnumerable<int> doNotRemove, OptionMenu optionMenu)
        {
            // Only rows of this menu are touched. With the ids {4,9}, the SQL reads EntityId NOT
            // IN ('4','9'), with each id quoted as text. An empty keep-list instead removes every
            // field of the menu through the lambda-based Remove.
            if (doNotRemove.Count() > 0)
                await this._db.RunInTransactionAsync(_db => _db.Execute($"DELETE FROM CustomField WHERE OptionMenu = {(int)optionMenu} AND EntityId NOT IN ({string.Join(",", doNotRemove.Select(x => $"'{x}'"))})"));
            else
                await Remove((c) => c.OptionMenu == (int)optionMenu);
        }

        public async Task RemoveByEntityId(int optionMenu, int entityId)
        {
            // Both the menu and the entity must match, so fields of the same entity under other
            // menus stay.
            await Remove((c) => c.OptionMenu == optionMenu && c.EntityId == entityId);
        }
    }
}
