using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class CustomField : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int OptionMenu { get; set; }

        public int EntityId { get; set; }

        public int Field { get; set; }

        public int FieldType { get; set; }

        public string Value { get; set; }
    }
}
