/*
 * Shows the view model's location as a single marker on a Google map inside the home content area.
 * OnCreateView inflates the layout and asks the embedded SupportMapFragment for its map.
 * OnMapReady is called back once the map is ready. It enables zoom, compass and my-location
 * controls, adds the marker and animates the camera to it.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.Common;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Common
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.homeContent, true)]
    public class MapView : MvxFragment<MapViewModel>, IOnMapReadyCallback
    {
        GoogleMap _googleMap;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            Activity.Title = AppResources.Location;

            var view = this.BindingInflate(Resource.Layout.map_view, null);
            // The map fragment is found by id through the child fragment manager, and GetMapAsync
            // later delivers the map to OnMapReady on this fragment.
            var mapFragment = (SupportMapFragment)ChildFragmentManager.FindFragmentById(Resource.Id.SupportMapFragment);
            mapFragment.GetMapAsync(this);

            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            return view;
        }

        public void OnMapReady(GoogleMap map)
        {
            _googleMap = map;
            _googleMap.UiSettings.ZoomControlsEnabled = true;
            _googleMap.UiSettings.CompassEnabled = true;
            _googleMap.UiSettings.MyLocationButtonEnabled = true;

            var latLng = new LatLng(ViewModel.Location.Latitude, ViewModel.Location.Longitude);

            var options = new MarkerOptions()
                    .SetPosition(latLng);

            _googleMap.AddMarker(options);
            var builder = CameraPosition.InvokeBuilder();
            builder.Target(latLng);
            // Zoom level 18 is close to street level.
            builder.Zoom(18);
            CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(builder.Build());
            _googleMap.AnimateCamera(cameraUpdate);
        }
    }
}
