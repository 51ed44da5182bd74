using Android.App;
using Android.OS;
using Syletix.Mobile.Core.Infraestructure.Services.Implementation;
using SyleBex.Support;
using Java.IO;
using System.IO;
using System.Threading.Tasks;
using File = Java.IO.File;

namespace Syletix.Mobile.Droid.Services
{
    public class FileManagerService : BaseFileManagerService
    {
        /// <summary>
        /// Saves under the app's external DCIM folder in "syletix", in a subfolder picked by MIME
        /// type; for example "a.mp4" goes to "syletix Videos".
        /// </summary>
        protected async override Task<string> WriteForSpecificPlatform(string fileName, byte[] data)
        {
            File path = new File(Application.Context.GetExternalFilesDir(Environment.DirectoryDcim), "syletix");

            // Expects a MIME type for every extension; a null result would throw at the Contains
            // calls below.
            string mimeType = MimeTypeMap.GetMimeType(Path.GetExtension(fileName));

            // Mkdir creates one level only and does nothing when the folder exists, so the parent
            // must be made before its subfolders.
            path.Mkdir();
            File destination;
            if (mimeType.Contains("image"))
            {
                File imagePath = new File(path, "syletix Images");
                imagePath.Mkdir();
                destination = new File(imagePath, fileName);
            }
            else if (mimeType.Contains("video"))
            {
                File mediaPath = new File(path, "syletix Videos");
                mediaPath.Mkdir();
                destination = new File(mediaPath, fileName);
            }
            else if (mimeType.Contains("audio"))
            {
                File mediaPath = new File(path, "syletix Audios");
                mediaPath.Mkdir();
                destination = new File(mediaPath, fileName);
            }
            else if (mimeType.Contains("pdf") || mimeType.Contains("msword") || mimeType.Contains("vnd.ms-powerpoint") || mimeType.Contains("vnd.ms-excel"))
            {
                File filePath = new File(path, "syletix Documents");
                filePath.Mkdir();
                destination = new File(filePath, fileName);
            }
            else
            {
                File otherPath = new File(path, "syletix Other");
                otherPath.Mkdir();
                destination = new File(otherPath, fileName);
            }

            // FileOutputStream truncates an existing file, so saving again under the same name
            // overwrites it.
            using (FileOutputStream outputStream = new FileOutputStream(destination))
            {
                await outputStream.WriteAsync(data);
            }

            return destination.AbsolutePath;
        }

        protected async override Task<byte[]> ReadForSpecificPlatform(string filePath)
        {
            File file = new File(filePath);

            // The buffer is sized from the file's length up front. A missing file has length 0, so
            // the exception is raised when the stream opens.
            byte[] bytes = new byte[file.Length()];

            try
            {
                using (FileInputStream inputStream = new FileInputStream(file))
                {
                    await inputStream.ReadAsync(bytes);
                }

                return bytes;
            }
            catch (Java.IO.FileNotFoundException)
            {
                throw new System.IO.FileNotFoundException();
            }
        }
    }
}
