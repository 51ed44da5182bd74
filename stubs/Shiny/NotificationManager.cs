// Stand-in for Shiny.Notifications (INotificationManager and the platform's manager): keeps the notifications it shows.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Shiny.Notifications
{
    public interface INotificationManager
    {
        Task<Channel> GetChannel(string channelId);
        Task AddChannel(Channel channel);
        Task Send(Notification notification);
        Task Cancel(int id);
        Task Cancel(CancelScope cancelScope = CancelScope.All);
    }

    public enum CancelScope
    {
        All
    }

    /// <summary>
    /// Notifications holds what is shown, as the device's notification list would: a send with
    /// the id of a shown notification replaces it, and a cancel removes it.
    /// </summary>
    public class NotificationManager : INotificationManager
    {
        private readonly List<Channel> _channels = new List<Channel>();
        private int _lastId;

        public List<Notification> Notifications { get; } = new List<Notification>();

        public Task<Channel> GetChannel(string channelId)
        {
            lock (_channels)
                return Task.FromResult(_channels.FirstOrDefault(c => c.Identifier == channelId));
        }

        public Task AddChannel(Channel channel)
        {
            lock (_channels)
            {
                _channels.RemoveAll(c => c.Identifier == channel.Identifier);
                _channels.Add(channel);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A notification without an id (0) gets the next one.
        /// </summary>
        public Task Send(Notification notification)
        {
            lock (Notifications)
            {
                if (notification.Id == 0)
                    notification.Id = ++_lastId;
                Notifications.RemoveAll(n => n.Id == notification.Id);
                Notifications.Add(notification);
            }
            return Task.CompletedTask;
        }

        public Task Cancel(int id)
        {
            lock (Notifications)
                Notifications.RemoveAll(n => n.Id == id);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Clears the shown notifications (nothing is ever scheduled).
        /// </summary>
        public Task Cancel(CancelScope cancelScope = CancelScope.All)
        {
            lock (Notifications)
                Notifications.Clear();
            return Task.CompletedTask;
        }
    }
}
