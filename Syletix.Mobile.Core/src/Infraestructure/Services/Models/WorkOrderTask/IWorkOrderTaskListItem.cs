/*
 * Describes one row of a work-order task list as display-ready strings plus a state colour; only
 * Details can be set through the interface.
 */
using System.Drawing;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public interface IWorkOrderTaskListItem
    {
        string AssetString { get; }
        string PartString { get; }
        string TaskString { get; }
        string LayoutString { get; }
        string Details { get; set; }
        string TaskType { get; }
        string ExpectedDateString { get; }
        string RealizationDateString { get; }
        string State { get; }
        /// <summary>
        /// Color is the System.Drawing type, not a platform UI colour.
        /// </summary>
        Color StateColor { get; }
    }
}
