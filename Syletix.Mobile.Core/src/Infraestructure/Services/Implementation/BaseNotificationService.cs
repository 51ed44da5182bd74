/*
 * Sends local notifications through Shiny's INotificationManager on one shared channel, letting
 * each platform subclass adjust a notification before it goes out. Send creates the channel when
 * it is missing and tags the notification with that channel. It then calls
 * BuildForSpecificPlatform and finally sends. Cancel and Clear pass straight through to the
 * manager.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Shiny.Notifications;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public abstract class BaseNotificationService : INotificationService
    {
        private readonly INotificationManager _notificationManager;

        public BaseNotificationService(INotificationManager notificationManager)
        {
            _notificationManager = notificationManager;
        }

        public async Task Send(Shiny.Notifications.Notification notification)
        {
            // Only iOS, and Android with a major version above 7, are handled; on any other
            // platform or older Android, Send returns without sending anything.
            if (DeviceInfo.Platform == DevicePlatform.iOS || (DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major > 7))
            {
                var channel = await _notificationManager.GetChannel("syletix® General");

                // The channel is added only when GetChannel returns null, so repeated sends reuse
                // the existing channel instead of recreating it.
                if (channel == null)
                {
                    await _notificationManager.AddChannel(new Channel
                    {
                        Identifier = "syletix® General",
                        Description = "syletix® notifications",
                        Importance = ChannelImportance.Critical,
                        Sound = ChannelSound.High
                    });
                }

                // The channel name must match the identifier registered above, and it is set
                // before the platform hook runs, so the subclass sees it.
                notification.Channel = "syletix® General";
                await BuildForSpecificPlatform(notification);
                await _notificationManager.Send(notification);
            }
        }

        public async Task Cancel(int id)
        {
            await _notificationManager.Cancel(id);
        }

        public async Task Clear()
        {
            // Clear cancels by scope rather than by individual id.
            await _notificationManager.Cancel(CancelScope.All);
        }

        protected abstract Task BuildForSpecificPlatform(Shiny.Notifications.Notification notification);
    }
}
