using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Task reminders downloaded from the calendar.
    /// </summary>
    public interface ICalendarRepository : IBaseRepository<Calendar>
    {
    }
}
