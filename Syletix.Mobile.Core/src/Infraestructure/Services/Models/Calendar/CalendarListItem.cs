using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Calendar
{
    public class CalendarListItem
    {
        public string Asset { get; set; }

        public string Part { get; set; }

        public string Task { get; set; }

        public DateTime PlannedDate { get; set; }
    }
}
