using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class ChecklistDetail : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int ChecklistId { get; set; }

        public string Asset { get; set; }

        public int AssetId { get; set; }

        public string AssetKey { get; set; }

        public string Part { get; set; }

        public int PartId { get; set; }

        public string Task { get; set; }

        public int TaskId { get; set; }

        public bool AdmitsSupplies { get; set; }

        public bool AllowSingleAnswer { get; set; }

        public int? MotherTaskId { get; set; }

        public string TaskDetails { get; set; }

        public string MeasurementUnit { get; set; }

        public int? MeasurementUnitId { get; set; }

        public double? LowerBound { get; set; }

        public double? MediumBound { get; set; }

        public double? UpperBound { get; set; }

        public int Order { get; set; }

        public int Day { get; set; }

        public double? MeasurementValue { get; set; }

        public bool? Realized { get; set; }

        public int? WorkOrderId { get; set; }

        public string Details { get; set; }

        public SynchronizationState State { get; set; }
    }
}
