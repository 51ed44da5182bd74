using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Staff : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Names { get; set; }

        public string LastName { get; set; }

        public string Specialty { get; set; }

        public int SpecialtyId { get; set; }

        public int? SupplierId { get; set; }

        public bool IsAttendant { get; set; }

        public bool IsAvailable { get; set; }
    }
}
