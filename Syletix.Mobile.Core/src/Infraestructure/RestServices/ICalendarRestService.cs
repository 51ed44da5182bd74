using Syletix.Mobile.Core.Infraestructure.Services.Models.Calendar;

using Refit;

using System.Collections.Generic;
using System.Threading.Tasks;


namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    /// <summary>
    /// Calendar reminders of the technician's work orders.
    /// </summary>
    public interface ICalendarRestService
    {
        /// <summary>
        /// Obtiene los recordatorios del calendario de las ordenes de trabajo
        /// </summary>
        [Get("/api/mobile/v2/calendar/reminders")]
        Task<List<CalendarGetDto>> GetReminders([Header("Authorization")] string token);
    }
}
