/*
 * User options for the mobile app; the first eight members take implicit values 0 to 7.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models.User
{
    public enum OptionMobile
    {
        RemoveSynchronizedWorkRequests,
        SynchronizationTime,
        ShowFinalizedTasks,
        ShowWorkRequestsWithWorkOrder,
        HideMenuOptions,
        LocationUpdateTime,
        ShowOnlyAssignedTasks,
        WorkOrdersLayoutLevel,
        /// <summary>
        /// Explicit values skip numbers here, so no member has 8, 10 or 11.
        /// </summary>
        AutomaticSynchronizationTime = 9,
        BlockManualFeedback = 12,
    }
}
