using Syletix.Mobile.Core.Infraestructure.Services.Implementation;
using Syletix.Mobile.Droid.Views;
using Shiny.Notifications;
using System.Threading.Tasks;

namespace Syletix.Mobile.Droid.Services.Notification
{
    public class NotificationService : BaseNotificationService
    {
        public NotificationService(INotificationManager notificationManager) : base(notificationManager)
        {
        }

        protected async override Task BuildForSpecificPlatform(Shiny.Notifications.Notification notification)
        {
            // SingleTop with ClearTop brings an open MainView to the front instead of stacking a
            // second copy.
            notification.Android.LaunchActivityFlags = Shiny.Notifications.AndroidActivityFlags.SingleTop | Shiny.Notifications.AndroidActivityFlags.ClearTop;
            notification.Android.LaunchActivityType = typeof(MainView);
            notification.Android.UseBigTextStyle = true;
            // Nothing here is asynchronous; this only completes the Task the override has to
            // return.
            await Task.FromResult(0);
        }
    }
}
