using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class WorkRequest : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        // Each work request gets its own where it is created; a stored one keeps its own.
        public Guid Guid { get; set; } = Guid.NewGuid();

        public int Number { get; set; }

        public DateTime GenerateDate { get; set; }

        public DateTime? RequiredDate { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime? DeletedDate { get; set; }

        public bool IsDeleted { get; set; }

        public int? UrgencyLevelId { get; set; }

        public string UrgencyLevel { get; set; }

        public string Parameter1Urgency { get; set; }

        public string Parameter3Urgency { get; set; }

        public string Observations { get; set; }

        public int? WorkOrderId { get; set; }

        public bool? Authorize { get; set; }

        public bool CanAuthorize { get; set; }

        public bool? CanCreateWorkOrder { get; set; }

        public int? ProjectId { get; set; }

        public string Project { get; set; }

        public int AssetId { get; set; }

        public string Asset { get; set; }

        public bool AssetRecordReadings { get; set; }

        public bool AssetStop { get; set; }

        public Guid? LayoutId { get; set; }

        public int? AttendantId { get; set; }

        public string AttendantName { get; set; }

        public string AttendantLastName { get; set; }

        public int StaffId { get; set; }

        public string StaffName { get; set; }

        public string StaffLastname { get; set; }

        public int UserId { get; set; }

        public int? ReadingId { get; set; }

        public double? Reading { get; set; }

        public Guid? CategoryId { get; set; }

        public string AssociatedVoucherType { get; set; }

        public string CommentsSolution { get; set; }

        public Guid? GenerateWorkOrderId { get; set; }

        public SynchronizationState State { get; set; }
    }
}
