// Stand-in for Xamarin.Essentials (Geolocation, GeolocationRequest, GeolocationAccuracy, Location): the location is the host's.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        /// <summary>
        /// The device's location, set by the host or a test; unset or returning null, there is none.
        /// </summary>
        public static Func<GeolocationRequest, Location> OnGetLocation { get; set; }

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
            => Task.FromResult(OnGetLocation?.Invoke(request));
    }

    public enum GeolocationAccuracy
    {
        Medium
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
