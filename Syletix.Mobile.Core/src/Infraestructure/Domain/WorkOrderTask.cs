using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class WorkOrderTask : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public int WorkOrderId { get; set; }

        public DateTime? ExpectedDate { get; set; }

        public DateTime? PlannedDate { get; set; }

        public DateTime? RealizationDate { get; set; }

        public int TaskType { get; set; }

        public double? ExpectedTime { get; set; }

        public double? InsumedTime { get; set; }

        public int? FailureId { get; set; }

        public string Failure { get; set; }

        public int? AnswerId { get; set; }

        public string Answer { get; set; }

        public int? AreaId { get; set; }

        public string Area { get; set; }

        public int? ShiftId { get; set; }

        public string Shift { get; set; }

        public int? ProjectId { get; set; }

        public string Project { get; set; }

        public double? LaborCost { get; set; }

        public double? SupplyCost { get; set; }

        public int Pending { get; set; }

        public bool Canceled { get; set; }

        public double? MeasurementValue { get; set; }

        public string Details { get; set; }

        public int? PreventiveId { get; set; }

        public string Preventive { get; set; }

        public int? ActivityToDateId { get; set; }

        public int? ActivityToDateNumber { get; set; }

        public string ActivityToDateDetails { get; set; }

        public DateTime? ActivityToDateRequiredDate { get; set; }

        public int? UrgencyLevelId { get; set; }

        public int? WorkRequestId { get; set; }

        public int? WorkRequestNumber { get; set; }

        public string WorkRequestDetails { get; set; }

        public DateTime? WorkRequestGeneratedDate { get; set; }

        public int? EventId { get; set; }

        public string Event { get; set; }

        public int? TPMId { get; set; }

        public string TPM { get; set; }

        public int AssetId { get; set; }

        public string Asset { get; set; }

        public string AssetType { get; set; }

        public string AssetKey { get; set; }

        public Guid AssetLayoutId { get; set; }

        public string AssetLayout { get; set; }

        public int? PartId { get; set; }

        public string Part { get; set; }

        public string PartKey { get; set; }

        public int? TaskId { get; set; }

        public string Task { get; set; }

        public string TaskKey { get; set; }

        public double? LowerValue { get; set; }

        public double? MediumValue { get; set; }

        public double? UpperValue { get; set; }

        public long Order { get; set; }

        public int? MotherTaskId { get; set; }

        public string MotherTask { get; set; }

        public string MotherTaskKey { get; set; }

        public int? MeasurementUnitId { get; set; }

        public string MeasurementUnit { get; set; }

        public string PetitionerName { get; set; }

        public string PetitionerLastName { get; set; }

        public bool? According { get; set; }

        public bool? IsPreviusTask { get; set; }

        public string Instructive { get; set; }

        public int? TraceableId { get; set; }

        public string Traceable { get; set; }

        public double? ReferentialCost { get; set; }

        public bool AssetStop { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public bool UpdateLocation { get; set; }

        public bool UpdateLayout { get; set; }

        public Guid? LayoutId { get; set; }

        public string Layout { get; set; }

        public bool WithAuthorization { get; set; }

        public bool? Authorization { get; set; }

        public bool AllowSingleAnswer { get; set; }

        public SynchronizationState State { get; set; }
    }
}
