using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    /// <summary>
    /// Highest id already notified per entity; Entity holds the entity type's name.
    /// </summary>
    public class Notified : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Entity { get; set; }

        public int EntityId { get; set; }

        /// <summary>
        /// The entity name, which NotifiedRepository.Insert uses to replace the previous row.
        /// </summary>
        public override string ToString() => Entity;
    }
}
