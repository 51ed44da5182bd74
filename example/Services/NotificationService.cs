using System;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Implementation;
using Shiny.Notifications;

namespace Syletix.Mobile.Example.Services
{
    /// <summary>
    /// The host's notifications: each one is printed as it is sent (the Android layer sets its
    /// launch options here instead).
    /// </summary>
    public class NotificationService : BaseNotificationService
    {
        public NotificationService(INotificationManager notificationManager) : base(notificationManager)
        {
        }

        protected override Task BuildForSpecificPlatform(Shiny.Notifications.Notification notification)
        {
            Console.WriteLine($"[notification] {notification.Title}: {notification.Message}");
            return Task.CompletedTask;
        }
    }
}
