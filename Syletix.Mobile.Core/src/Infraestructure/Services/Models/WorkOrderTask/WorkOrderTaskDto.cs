/*
 * Holds one work order task's data and derives its list-row display from it: a localized task type
 * label, formatted dates, a one-character state symbol and a state color. The type label reads
 * whichever related object matches TaskTypeId. The state symbol and color are worked out on every
 * read from Canceled, Pending, RealizationDate, TimeHistory, SynchronizationState and
 * CurrentlySelected, so changing any of these changes the row with no stored status. Clone returns
 * a shallow copy that shares related objects and lists with the source.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ActivityToDate;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Event;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Preventive;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using Syletix.Mobile.Core.Localization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskDto : IWorkOrderTaskListItem, IListItem, IAttachableEntityDto, ICloneable
    {
        public int Id { get; set; }

        public DateTime? ExpectedDate { get; set; }

        public DateTime? PlannedDate { get; set; }

        public DateTime? RealizationDate { get; set; }

        public int TaskTypeId { get; set; }

        /// <summary>
        /// Builds a localized label from TaskTypeId. Ids 0, 1 and 4 append the Number of
        /// ActivityToDate, WorkRequest or TPM, so that object must be non-null. Ids 2 and 3 give
        /// plain text, and any other id gives an empty string. Example: TaskTypeId 1 with
        /// WorkRequest.Number 57 yields the Request resource text followed by " #57".
        /// </summary>
        public string TaskType
        {
            get
            {
                string result;
                switch (TaskTypeId)
                {
                    case 0:
                        result = $"{AppResources.ActivityToDate} #{ActivityToDate.Number}";
                        break;
                    case 1:
                        result = $"{AppResources.Request} #{WorkRequest.Number}";
                        break;
                    case 2:
                        result = AppResources.Event;
                        break;
                    case 3:
                        result = AppResources.Preventive;
                        break;
                    case 4:
                        result = $"{AppResources.Checklist} #{TPM.Number}";
                        break;
                    default:
                        result = "";
                        break;
                }

                return result;
            }
        }

        public double? ExpectedTime { get; set; }

        public double? InsumedTime { get; set; }

        public ParameterDto Failure { get; set; }

        public ParameterDto Answer { get; set; }

        public List<ParameterDto> Answers { get; set; }

        public ParameterDto Area { get; set; }

        public ParameterDto Shift { get; set; }

        public ParameterDto Project { get; set; }

        public double? LaborCost { get; set; }

        public double? SupplyCost { get; set; }

        /// <summary>
        /// Any value above zero counts as pending in State and StateColor; zero or less does not.
        /// </summary>
        public int Pending { get; set; }

        public bool Canceled { get; set; }

        public double? MeasurementValue { get; set; }

        public string Details { get; set; }

        public PreventiveDto Preventive { get; set; }

        public ActivityToDateDto ActivityToDate { get; set; }

        public WorkRequestDto WorkRequest { get; set; }

        public EventDto Event { get; set; }

        public ChecklistDto TPM { get; set; }

        public AssetDto Asset { get; set; }

        public EntityDto Part { get; set; }

        public TaskDto Task { get; set; }

        public long Order { get; set; }

        public bool? According { get; set; }

        public TraceableDto Traceable { get; set; }

        public List<WorkOrderTaskSpecialtyDto> Specialties { get; set; }

        public IList<WorkOrderTaskStaffDto> Staffs { get; set; }

        public List<WorkOrderTaskSupplyDto> Supplies { get; set; }

        public List<WorkOrderTaskTimeHistoryDto> TimeHistory { get; set; }

        /// <summary>
        /// Starts as an empty list so attachments can be added without a null check. Answers,
        /// Specialties, Staffs, Supplies and TimeHistory have no initializer and start null.
        /// </summary>
        public IList<AttachmentDto> Attachments { get; set; } = new List<AttachmentDto>();

        public double? ReferentialCost { get; set; }

        public bool AssetStop { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        public LayoutDto Layout { get; set; }

        public bool UpdateLocation { get; set; }

        public bool UpdateLayout { get; set; }

        public bool WithAuthorization { get; set; }

        public bool? Authorization { get; set; }

        /// <summary>
        /// Together with AttachableEntityType, this identifies the task to attachment code as a
        /// work order task keyed by its Id.
        /// </summary>
        public int EntityId => Id;

        public AttachmentTypeId AttachableEntityType => AttachmentTypeId.WorkOrderTask;

        public SynchronizationState SynchronizationState { get; set; }

        /// <summary>
        /// These read through Asset and Asset.Layout with no null checks, so those objects must be
        /// set before the strings are read. Part and Task may be missing (a task from a work
        /// request) and then give null.
        /// </summary>
        public string AssetString => Asset.Description;

        public string PartString => Part?.Description;

        public string TaskString => Task?.Description;

        public string LayoutString => Asset.Layout.Path;

        /// <summary>
        /// A null date becomes an empty string. In this custom format "/" is replaced by the
        /// current culture's date separator, so the output is day, month and four-digit year joined
        /// by that separator.
        /// </summary>
        public string ExpectedDateString => ExpectedDate?.ToString("dd/MM/yyyy") ?? "";

        public string PlannedDateString => PlannedDate?.ToString("dd/MM/yyyy") ?? "";

        public string RealizationDateString => RealizationDate?.ToString("dd/MM/yyyy") ?? "";

        /// <summary>
        /// Returns the symbol of the first matching rule, in this order: currently selected gives
        /// ●, canceled gives X, Pending above zero gives P, realized gives ✓, synchronized with
        /// time entries gives ❚❚, any other synchronized row gives S, and N applies when nothing
        /// matches. The running-timer checks below can then replace that symbol. TimeHistory must
        /// be non-null unless CurrentlySelected is true, because those checks read it for every
        /// other row.
        /// </summary>
        public string State
        {
            get
            {
                var result = "N";
                if (CurrentlySelected)
                {
                    result = "●";
                }
                else if (Canceled)
                {
                    result = "X";
                }
                else if (Pending > 0)
                {
                    result = "P";
                }
                else if (RealizationDate.HasValue)
                {
                    result = "✓";
                }
                else if (!RealizationDate.HasValue && TimeHistory.Count > 0 && SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    // This branch is reached only with no realization date. Example: a
                    // synchronized row that is not canceled or pending and has two stopped time
                    // entries shows ❚❚.
                    result = "❚❚";
                }
                else if (!RealizationDate.HasValue && SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = "S";
                }
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = "S";
                }

                // Taken together, these two blocks make any row that is not currently selected
                // show ► while some TimeHistory entry has IsRunning set. This overrides even X, P
                // or ✓. Example: a canceled row with one running entry shows ►.
                if (!RealizationDate.HasValue && !CurrentlySelected)
                {
                    if (TimeHistory.Count(x => x.IsRunning) > 0)
                    {
                        result = "►";
                    }
                }

                if (RealizationDate.HasValue && !CurrentlySelected)
                {
                    if (TimeHistory.Count(x => x.IsRunning) > 0)
                    {
                        result = "►";
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Applies the first matching rule, starting from (241, 99, 100). Canceled and synchronized
        /// gives (102, 51, 153). A canceled, pending or realized row that is not synchronized keeps
        /// (241, 99, 100). Synchronized and pending gives (245, 133, 89), and synchronized and
        /// realized gives (32, 147, 205). Example: a synchronized row with Pending 2 and a
        /// RealizationDate gets (245, 133, 89), because pending is tested before realization.
        /// </summary>
        public Color StateColor
        {
            get
            {
                var result = Color.FromArgb(241, 99, 100);
                if (Canceled && SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = Color.FromArgb(102, 51, 153);
                }
                else if ((Canceled || Pending > 0 || RealizationDate != null) && !SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = Color.FromArgb(241, 99, 100);
                }
                else if (Pending > 0 && SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = Color.FromArgb(245, 133, 89);
                }
                else if (RealizationDate.HasValue && SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = Color.FromArgb(32, 147, 205);
                }
                else if (((!RealizationDate.HasValue && TimeHistory.Count > 0) || 
                    (!RealizationDate.HasValue || TimeHistory.Count(x => x.IsRunning) > 1)) && SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    // Every synchronized row not matched above lands here, since such a row has no
                    // realization date by this point. The test always reads TimeHistory.Count
                    // first, so TimeHistory must be set for any row that gets this far.
                    result = Color.FromArgb(103, 191, 116);
                }else if(TimeHistory.Count(x => x.IsRunning) > 1)
                {
                    if (RealizationDate.HasValue)
                    {
                        result = Color.FromArgb(32, 147, 205);
                    }
                }else if (SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = Color.FromArgb(103, 191, 116);
                }
                return result;
            }
        }

        public string TaskLabel { get; set; }

        public bool CanEdit { get; set; }

        public string NumberString { get; }

        /// <summary>
        /// Inserts TaskLabel into the localized ItemDeleted format; a null TaskLabel leaves that
        /// slot empty.
        /// </summary>
        public string DeletedMessage => string.Format(AppResources.ItemDeleted, TaskLabel);

        /// <summary>
        /// When true, State shows ● and skips the running-timer override, but StateColor ignores
        /// this flag.
        /// </summary>
        public bool CurrentlySelected { get; set; }

        public bool Selected { get; set; }

        /// <summary>
        /// MemberwiseClone copies fields one level deep. The copy shares the same Asset, Task and
        /// list instances, such as Attachments and TimeHistory, so a change made to a list through
        /// either object shows in both.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public bool CanBeSwiped { get; set; } = true;

        public bool CanBeSwipedLeft { get; set; } = true;

        public bool CanBeSwipedRight { get; set; } = true;

        /// <summary>
        /// Only tasks with both Part and Task set can be selected.
        /// </summary>
        public bool CanBeSelected => Part != null && Task != null;
    }
}
