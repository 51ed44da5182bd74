using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class SystemConfiguration : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public bool Enabled { get; set; }

        public string Value { get; set; }
    }
}
