using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class ProductivityNew : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int Number { get; set; }

        public DateTime CreatedDate { get; set; }

        public int? FailureId { get; set; }

        public string Failure { get; set; }

        public double InactivityTime { get; set; }

        public int InformantId { get; set; }

        public string InformantName { get; set; }

        public string InformantLastName { get; set; }

        public int? MovementId { get; set; }

        public string Movement { get; set; }

        public int? StopReasonId { get; set; }

        public string StopReason { get; set; }

        public int? TimeCodeId { get; set; }

        public string TimeCode { get; set; }

        public int? WorkOrderId { get; set; }

        public int? WorkOrderNumber { get; set; }

        public string Observations { get; set; }

        public SynchronizationState State { get; set; }
    }
}
