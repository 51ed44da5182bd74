using Syletix.Mobile.Core.Localization;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    /// <summary>
    /// A staff member's row on a task: assigned and execution dates and the hours worked
    /// (InsumedTime, decimal hours). Staff must be set before Id or the display strings are read.
    /// </summary>
    public class WorkOrderTaskStaffDto : IListItem
    {
        public int Id { get => Staff.Id; set => Staff.Id = value; }

        public int ResourceId { get; set; }

        public StaffDto Staff { get; set; }

        public DateTime AssignedDate { get; set; }

        public DateTime? ExecutionDate { get; set; }

        public double? InsumedTime { get; set; }

        public double? HourCost { get; set; }

        /// <summary>
        /// Expected hours per staff member, set by the screen from the tasks.
        /// </summary>
        public double ExpectedTime { get; set; }

        public bool IsModified { get; set; }

        public bool IsDeleted { get; set; }

        public bool AutoAssigned { get; set; }

        /// <summary>
        /// Whether the row shows its execution date and hours; set when the row is edited.
        /// </summary>
        public bool ShowExecutionValues { get; set; }

        public string NumberString => Staff.Description;

        public string DeletedMessage => string.Format(AppResources.ItemDeleted, NumberString);

        public bool Selected { get; set; }

        public bool CurrentlySelected { get; set; }

        public bool CanBeSelected => true;

        public bool CanBeSwiped { get; set; } = true;

        public bool CanBeSwipedLeft { get; set; } = true;

        public bool CanBeSwipedRight { get; set; } = true;
    }
}
