using Syletix.Mobile.Core.SyleBex.ViewModel;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.Common
{
    /// <summary>
    /// Shows the given location (the device's, from the account screen) on a map.
    /// </summary>
    public class MapViewModel : BaseViewModel<Location>
    {
        public Location Location { get; set; }

        public override void Prepare(Location parameter) => Location = parameter;
    }
}
