using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using System;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    /// <summary>
    /// One row of a checklist: a task on an asset part for a day of the month, with its result.
    /// Realized null means not answered yet.
    /// </summary>
    public class ChecklistDetailDto : ICloneable
    {
        public int Id { get; set; }

        public AssetDto Asset { get; set; }

        public PartDto Part { get; set; }

        public TaskDto Task { get; set; }

        public int Day { get; set; }

        public int Order { get; set; }

        public string Details { get; set; }

        public double? MeasurementValue { get; set; }

        public bool? Realized { get; set; }

        public WorkOrderDto WorkOrder { get; set; }

        public IEnumerable<ParameterDto> Answers { get; set; }

        public IEnumerable<ChecklistSupplyDto> Supplies { get; set; }

        public SynchronizationState SynchronizationState { get; set; }

        /// <summary>
        /// Set by the screen: whether the row shows its asset (no asset filter chosen).
        /// </summary>
        public bool ShowAsset { get; set; }

        /// <summary>
        /// Set by the screen: false locks the row (days after today).
        /// </summary>
        public bool CanBeFeeded { get; set; } = true;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
