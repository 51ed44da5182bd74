using System.IO;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Implementation;
using SyleBex.Support;
using Xamarin.Essentials;

namespace Syletix.Mobile.Example.Services
{
    /// <summary>
    /// The host's files, as the Android layer keeps them: under the app's data folder in
    /// "DCIM/syletix", in a subfolder picked by MIME type (for example "a.mp4" goes to
    /// "syletix Videos").
    /// </summary>
    public class FileManagerService : BaseFileManagerService
    {
        protected override async Task<string> WriteForSpecificPlatform(string fileName, byte[] data)
        {
            var mimeType = MimeTypeMap.GetMimeType(Path.GetExtension(fileName));

            string folder;
            if (mimeType.Contains("image"))
                folder = "syletix Images";
            else if (mimeType.Contains("video"))
                folder = "syletix Videos";
            else if (mimeType.Contains("audio"))
                folder = "syletix Audios";
            else if (mimeType.Contains("pdf") || mimeType.Contains("msword") || mimeType.Contains("vnd.ms-powerpoint") || mimeType.Contains("vnd.ms-excel"))
                folder = "syletix Documents";
            else
                folder = "syletix Other";

            var path = Path.Combine(FileSystem.AppDataDirectory, "DCIM", "syletix", folder);
            Directory.CreateDirectory(path);

            // Saving again under the same name overwrites the file.
            var destination = Path.Combine(path, fileName);
            await File.WriteAllBytesAsync(destination, data);

            return destination;
        }

        /// <summary>
        /// A missing file surfaces as FileNotFoundException, as the callers expect.
        /// </summary>
        protected override async Task<byte[]> ReadForSpecificPlatform(string filePath)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException(null, filePath);

            return await File.ReadAllBytesAsync(filePath);
        }
    }
}
