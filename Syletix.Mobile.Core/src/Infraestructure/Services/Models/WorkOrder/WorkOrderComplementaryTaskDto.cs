/*
 * Holds a complementary task of a work order for display in the task list, where it is one kind of
 * IWorkOrderTaskListItem. Its Realized flag and sync state decide the state mark and colour. The
 * list members that do not apply to this kind of task return empty text, and CanBeSelected is
 * fixed to false. The asset column shows the task's description.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.Localization;
using System.Drawing;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderComplementaryTaskDto : IWorkOrderTaskListItem
    {
        public int Id { get; set; }
        public bool? Realized { get; set; }
        public bool Initial { get; set; }
        /// <summary>
        /// Details starts as empty text rather than null.
        /// </summary>
        public string Details { get; set; } = "";
        public TaskDto Task { get; set; }
        public bool SignatureRequired { get; set; }
        public bool SelectStaff { get; set; }
        public StaffDto Staff { get; set; }
        public AttachmentDto Attachment { get; set; }
        /// <summary>
        /// Reads Task.Description, so this throws when Task is null.
        /// </summary>
        public string AssetString => Task.Description;
        public string TaskString => "";
        public string ExpectedDateString => "";
        public string RealizationDateString => "";
        public string PartString => "";
        public string LayoutString => "";
        public string TaskType => "";
        public SynchronizationState SynchronizationState { get; set; }
        /// <summary>
        /// Each condition joins its synchronized case with its unsynchronized case, so the mark
        /// depends only on Realized. False gives "X", true gives "✓", and null gives empty text.
        /// </summary>
        public string State
        {
            get
            {
                var state = "";
                if (SynchronizationState == SynchronizationState.Synchronized && Realized.HasValue && !Realized.Value
                    || SynchronizationState != SynchronizationState.Synchronized && Realized.HasValue && !Realized.Value)
                    state = "X";
                if (SynchronizationState == SynchronizationState.Synchronized && Realized.HasValue && Realized.Value
                    || SynchronizationState != SynchronizationState.Synchronized && Realized.HasValue && Realized.Value)
                    state = "✓";
                return state;
            }
        }
        /// <summary>
        /// The first colour is kept unless the task is unsynchronized and Realized has a value,
        /// either true or false.
        /// </summary>
        public Color StateColor
        {
            get
            {
                var color = Color.FromArgb(255, 209, 26);
                if (SynchronizationState != SynchronizationState.Synchronized && Realized.HasValue)
                {
                    color = Color.FromArgb(241, 99, 100);
                }
                return color;
            }
        }
        /// <summary>
        /// This has no setter or initializer, so it stays null in this class.
        /// </summary>
        public string NumberString { get; }
        public bool CanBeSwiped { get; set; }
        public bool CanBeSwipedLeft { get; set; }
        public bool CanBeSwipedRight { get; set; }
        public bool CurrentlySelected { get; set; }
        public bool Selected { get; set; }
        public bool CanBeSelected => false;
        /// <summary>
        /// string.Format inserts a null NumberString as empty text, so the message still formats.
        /// </summary>
        public string DeletedMessage => string.Format(AppResources.ItemDeleted, NumberString) ?? "";
    }
}
