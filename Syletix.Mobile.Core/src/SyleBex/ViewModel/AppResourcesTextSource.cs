using Syletix.Mobile.Core.Localization;

namespace Syletix.Mobile.Core.SyleBex.ViewModel
{
    /// <summary>
    /// The views' "Language" conversion: a key such as "SignOut" gives its AppResources text.
    /// </summary>
    public class AppResourcesTextSource
    {
        public string GetText(string key)
        {
            return AppResources.ResourceManager.GetString(key, AppResources.Culture);
        }
    }
}
