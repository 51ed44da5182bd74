using Xamarin.Essentials;

namespace Syletix.Mobile.Core.Services
{
    /// <summary>
    /// Where the app keeps its files: the data folder holds the database, diagnostics copies and
    /// preferences.
    /// </summary>
    public static class Constants
    {
        public const string DatabaseName = "syletixmobile.db";

        public static string DataPath => FileSystem.AppDataDirectory;
    }
}
