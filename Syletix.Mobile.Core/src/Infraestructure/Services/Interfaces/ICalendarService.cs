/*
 * Exposes one query, GetReminders, returning calendar list items, plus the shared IBaseService
 * members.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Calendar;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ICalendarService : IBaseService
    {
        Task<List<CalendarListItem>> GetReminders();
    }
}
