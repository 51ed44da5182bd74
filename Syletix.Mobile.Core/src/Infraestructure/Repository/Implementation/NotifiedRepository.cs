/*
 * Keeps notification markers keyed by an entity type string: it reads the highest EntityId
 * recorded for a type and replaces marker rows inside one transaction.
 */
using System;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using SQLite;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class NotifiedRepository : BaseRepository<Notified>, INotifiedRepository
    {
        /// <summary>
        /// Matches rows on the type's ToString text, which is its full type name, and returns the
        /// largest EntityId; for example rows with 4 and 12 give 12, and no rows give 0.
        /// </summary>
        public async Task<int> GetLastNotifiedEntityId(Type entity)
        {
            var typeString = entity.ToString();

            var nontified = await DbSet()
                .Where(x => x.Entity == typeString)
                .OrderByDescending(x => x.EntityId)
                .FirstOrDefaultAsync();

            return nontified?.EntityId ?? 0;
        }

        public async Task Insert(Notified notified)
        {
            var typeString = notified.ToString();

            // The delete and the insert run in one transaction, so if the insert fails the deleted
            // rows are kept.
            await _db.RunInTransactionAsync(_db =>
            {
                _db.Table<Notified>()
                    .Where(w => w.Entity == typeString)
                    .Delete();

                _db.Insert(notified);
            });
        }
    }
}
