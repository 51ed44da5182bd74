/*
 * Sends, cancels by integer id, or clears Shiny notifications; it does not extend IBaseService.
 */
using Shiny.Notifications;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface INotificationService
    {
        Task Send(Shiny.Notifications.Notification notification);

        Task Cancel(int id);

        Task Clear();
    }
}
