using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class WorkOrderTaskAnswer : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int WorkOrderTaskId { get; set; }

        public int AnswerId { get; set; }

        public string Answer { get; set; }
    }
}
