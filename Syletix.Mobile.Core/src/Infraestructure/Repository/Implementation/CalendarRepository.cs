/*
 * Repository for Calendar rows that adds nothing beyond the inherited BaseRepository members.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class CalendarRepository : BaseRepository<Calendar>, ICalendarRepository
    {
    }
}
