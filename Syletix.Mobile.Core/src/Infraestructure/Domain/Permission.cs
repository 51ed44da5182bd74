using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Permission : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int OptionId { get; set; }

        public string Description { get; set; }

        public bool View { get; set; }

        public bool Edit { get; set; }

        public bool Create { get; set; }

        public bool Delete { get; set; }
    }
}
