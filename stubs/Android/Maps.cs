// Stand-in for Google Play services Maps (Xamarin.GooglePlayServices.Maps).
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        public UiSettings UiSettings { get; } = new UiSettings();

        public Marker AddMarker(MarkerOptions options) => new Marker();

        public void AnimateCamera(CameraUpdate update)
        {
        }
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        public bool CompassEnabled { get; set; }
        public bool MyLocationButtonEnabled { get; set; }
        public bool ZoomControlsEnabled { get; set; }
    }

    public class SupportMapFragment : AndroidX.Fragment.App.Fragment
    {
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
        }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
    }

    public sealed class CameraUpdateFactory : Java.Lang.Object
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate();
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
        }
    }

    public sealed class Marker : Java.Lang.Object
    {
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public MarkerOptions SetPosition(LatLng latlng) => this;
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public static Builder InvokeBuilder() => new Builder();

        public sealed class Builder : Java.Lang.Object
        {
            public CameraPosition Build() => new CameraPosition();

            public Builder Target(LatLng location) => this;

            public Builder Zoom(float zoom) => this;
        }
    }
}
