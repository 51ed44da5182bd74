using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class MobileConfiguration : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Value { get; set; }
    }
}
