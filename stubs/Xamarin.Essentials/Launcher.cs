// Stand-in for Xamarin.Essentials (Browser, Launcher, OpenFileRequest, ReadOnlyFile): records what is opened.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        /// <summary>The last address opened.</summary>
        public static string LastOpened { get; set; }

        public static Task OpenAsync(string uri)
        {
            LastOpened = uri;
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        /// <summary>The last address or file path opened.</summary>
        public static string LastOpened { get; set; }

        public static Task OpenAsync(string uri)
        {
            LastOpened = uri;
            return Task.CompletedTask;
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            LastOpened = request.File.FullPath;
            return Task.CompletedTask;
        }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
