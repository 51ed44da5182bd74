using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using Refit;
using Xamarin.Essentials;

using SyleBex.Services;
using Syletix.Mobile.Core.Infraestructure.Support;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Domain;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    /// <summary>
    /// Refreshes staff from the server and uploads the device position, with an optional limit on
    /// how often it is sent.
    /// </summary>
    public class StaffService : BaseService, IStaffService
    {
        private readonly IStaffRepository _staffRepository;
        private readonly ILocationRepository _locationRepository;
        private readonly IUserService _userService;

        public StaffService(IStaffRepository staffRepository,
                            ILocationRepository locationRepository,
                            IUserService userService)
        {
            _staffRepository = staffRepository;
            _userService = userService;
            _locationRepository = locationRepository;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                var client = BuildRestClientService<IEntitiesRestService>();

                var staffs = await client.GetAllStaff(await GetToken());

                // The staff table is fully replaced. If the fetch throws, the old list is kept,
                // because removal happens only after it.
                await _staffRepository.RemoveAll();
                await _staffRepository.InsertList(staffs.Select(s => s.MapToDomain()));

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        public async Task<IList<StaffDto>> GetAll()
        {
            var staffs = await _staffRepository.GetAll();

            return staffs.Select(x => x.MapToDto()).ToList();
        }

        public async Task<IList<StaffDto>> GetBySupplierId(int supplierId)
        {
            var staffs = await _staffRepository.GetBySupplierId(supplierId);

            return staffs.Select(x => x.MapToDto()).ToList();
        }

        public async Task<IList<StaffDto>> GetAttendants()
        {
            var staffs = await _staffRepository.GetAttendants();

            return staffs.Select(x => x.MapToDto()).ToList();
        }

        public async Task<Xamarin.Essentials.Location> SendLocation(bool deferUploadInterval)
        {
            if (Utils.HasInternetConnection())
            {
                if (!deferUploadInterval)
                {
                    return await UploadLocation();
                }
                else
                {
                    var lastLocation = await _locationRepository.Get();
                    // diff is the time since the last upload minus 10 minutes. With minutesDiff at
                    // -2, an upload happens once 8 minutes have passed. For example, 9 minutes
                    // gives -1, which is at least -2, so the position is sent.
                    var diff = lastLocation is object ? (DateTime.Now - lastLocation.Date.AddMinutes(10)) : TimeSpan.FromMinutes(0);

                    var minutesDiff = -2;

                    if (lastLocation is null || diff.TotalMinutes >= minutesDiff)
                    {
                        return await UploadLocation();
                    }
                }
            }

            // Nothing is sent and null is returned when offline or when the interval has not
            // elapsed.
            return null;
        }

        private async Task<Xamarin.Essentials.Location> UploadLocation()
        {
            var client = RestService.For<IEntitiesRestService>(GetApiURL());

            var user = await _userService.Get().ConfigureAwait(false);
            var location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium));

            // Without a position nothing is stored or sent.
            if (location == null)
                return null;

            // Only the latest position is kept, and it is stored before the server call, so a
            // failed post still counts as an upload for the interval.
            await _locationRepository.RemoveAll();
            await _locationRepository.Insert(new Domain.Location
            {
                Date = DateTime.Now,
                Latitude = location.Latitude,
                Longitude = location.Longitude
            });

            await client.RegisterLocation(await GetToken(), new LocationPostDto
            {
                StaffId = user.Staff.Id,
                Latitude = location.Latitude,
                Longitude = location.Longitude
            });

            return location;
        }
    }
}
