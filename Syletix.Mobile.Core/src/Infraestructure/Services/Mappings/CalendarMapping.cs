/*
 * Maps planned calendar entries from the service into the domain Calendar, and from the domain
 * into list rows. Both steps copy asset, task, part and planned date unchanged.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Calendar;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class CalendarMapping
    {
        public static Calendar MapToDomain(this CalendarGetDto calendar)
        {
            // A null record maps to null here.
            if (calendar == null) return null;
            return new Calendar
            {
                Asset = calendar.Asset,
                Task = calendar.Task,
                Part = calendar.Part,
                PlannedDate = calendar.PlannedDate,
            };
        }

        /// <summary>
        /// The same null rule applies on this side, so an entry missing at either step stays null
        /// rather than throwing.
        /// </summary>
        public static CalendarListItem MapToListItem(this Calendar calendar)
        {
            if (calendar == null) return null;
            return new CalendarListItem
            {
                Asset = calendar.Asset,
                Task = calendar.Task,
                Part = calendar.Part,
                PlannedDate = calendar.PlannedDate,
            };
        }
    }
}
