using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Supplier : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Description { get; set; }
    }
}
