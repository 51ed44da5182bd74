// Stand-in for Xamarin.Essentials (FileSystem): the app's data folder, a setting of the host.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// Holds the preferences, the database and the app's files. Settable by the host (the
        /// example keeps one folder, each test a fresh one).
        /// </summary>
        public static string AppDataDirectory { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SyletixMobile");
    }
}
