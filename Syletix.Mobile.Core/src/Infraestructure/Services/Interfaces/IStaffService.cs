/*
 * Staff lookups (all, by supplier id, or attendants) plus SendLocation, which takes a defer flag
 * and returns a Xamarin.Essentials Location.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IStaffService : IBaseService
    {
        Task<IList<StaffDto>> GetAll();

        Task<IList<StaffDto>> GetBySupplierId(int supplierId);

        Task<IList<StaffDto>> GetAttendants();
        Task<Location> SendLocation(bool deferUploadInterval);
    }
}
