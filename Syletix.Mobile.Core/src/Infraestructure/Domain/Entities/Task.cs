using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain.Entities
{
    public class Task : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Description { get; set; }

        public string Key { get; set; }

        public string Type { get; set; }

        public int TypeId { get; set; }

        public string Details { get; set; }
    }
}
