/*
 * Holds string keys that name notification categories, plus one negative integer constant declared
 * beside the running-task key; all of them are compile-time constants.
 */
namespace Syletix.Mobile.Core.Notification
{
    public class NotificationCategories
    {
        public const string Download = "DOWNLOAD";
        public const string TaskReminder = "TASK_REMINDER";
        public const string NewWorkRequest = "NEW_WORK_REQUEST";
        public const string WorkRequestToAuthorize = "WORK_REQUEST_TO_AUTHORIZE";
        public const string NewWorkOrder = "NEW_WORK_ORDER";
        public const string RunningTask = "RUNNING_TASK";
        public const int RunningTaskId = -300000000;
        public const string Voucher = "VOUCHER";
    }
}
