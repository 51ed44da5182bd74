// Stand-in for Xamarin.Essentials (MediaPicker, FileResult): the photo is the file the host names.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        /// <summary>
        /// The path of the photo taken, set by the host or a test; unset or returning null, the camera was closed.
        /// </summary>
        public static Func<string> OnCapturePhoto { get; set; }

        public static Task<FileResult> CapturePhotoAsync()
        {
            var path = OnCapturePhoto?.Invoke();
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FileName { get; }

        public string FullPath { get; }
    }
}
