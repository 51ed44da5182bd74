using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class WorkOrderTaskSpecialty : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int WorkOrderTaskId { get; set; }

        public int SpecialtyId { get; set; }

        public string Specialty { get; set; }

        public int Amount { get; set; }

        public double ExpectedTime { get; set; }
    }
}
