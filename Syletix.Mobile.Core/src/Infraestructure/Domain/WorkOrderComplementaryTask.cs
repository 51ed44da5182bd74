using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class WorkOrderComplementaryTask : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int WorkOrderId { get; set; }

        public bool Initial { get; set; }

        public bool SignatureRequired { get; set; }

        public int TaskId { get; set; }

        public string Task { get; set; }

        public bool SelectStaff { get; set; }

        public bool? Realized { get; set; }

        public int? StaffId { get; set; }

        public SynchronizationState State { get; set; }
    }
}
