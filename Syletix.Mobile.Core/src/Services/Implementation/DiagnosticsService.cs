/*
 * Uploads a zipped copy of the local database as a diagnostics report, at most once per four
 * hours. The time of the last successful send is kept in preferences as UTC text. The database is
 * copied, the copy zipped, and the zip read into a DTO with the user and device ids, which is
 * uploaded with a token. Both temporary files are deleted whatever the outcome.
 */
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.RestInterfaces;
using Syletix.Mobile.Core.Localization;
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class DiagnosticsService : BaseService, IDiagnosticsService
    {
        public DiagnosticsService()
        {

        }

        public async Task SendDiagnostics()
        {
            #region Pick last logs
            // With no stored value the default is DateTime.MinValue in the same format, so the
            // first call always passes the four-hour check below.
            var lastDiag = DateTime.ParseExact(Preferences.Get("lastDiagnostics", DateTime.MinValue.ToString("yyyyMMddHHmmss")), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            var now = DateTime.UtcNow;
            // For example, a last send at 10:00 UTC with now at 13:30 UTC gives 3.5 hours, so the
            // call throws before any file is created.
            if (now.Subtract(lastDiag).TotalHours < 4)
            {
                throw new BusinessException(AppResources.DiagnosticsAlreadySent);
            }
            #endregion


            var sw = System.Diagnostics.Stopwatch.StartNew();

            // Generate a backup database
            var backupDb = Path.Combine(Constants.DataPath, $"syletix_{DateTime.Now:yyyy_MM_dd_HHmmss_fffffff}.sqlite");
            var zipFile = Path.Combine(Constants.DataPath, $"Diagnostics-Device_-UserId_{GetCurrentUserId()}-{DateTime.Now:yyyyMMddHHmmss}.zip");

            try
            {
                // The zip is built from this copy rather than from the live database file; the
                // copy's name carries local time down to ten-millionths of a second.
                File.Copy(Path.Combine(Constants.DataPath, "syletixmobile.db"), backupDb);


                // Compress
                using (ZipArchive zip = ZipFile.Open(zipFile, ZipArchiveMode.Create))
                {
                    zip.CreateEntryFromFile(backupDb, Path.GetFileName(backupDb));
                }


                var client = BuildRestClientService<IDiagnosticsRestService>();
                var stream = File.OpenRead(zipFile);
                var diagnostic = new DiagnosticDto()
                {
                    UserId = GetCurrentUserId(),
                    DeviceId = Preferences.Get("deviceId", "")
                };
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    diagnostic.File = ms.ToArray();
                }


                var token = await GetToken();
                var result = await client.Upload(token, diagnostic);
                // Only a successful upload records the send time, so after a failure the user can
                // try again at once.
                if (result.IsSuccessStatusCode)
                {
                    Preferences.Set("lastDiagnostics", DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                }
                else
                {
                    throw new BusinessException(AppResources.DiagnosticsUploadError);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogError(ex, "Send diagnostics error");
                throw;
            }
            finally
            {
                // Delete errors are logged and swallowed here so they don't replace the exception
                // rethrown from the catch above.
                try
                {
                    if (File.Exists(backupDb))
                    {
                        File.Delete(backupDb);
                    }

                    if (File.Exists(zipFile))
                    {
                        File.Delete(zipFile);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogError(ex, "Cant delete diagnostics logs");
                }
            }
        }
    }
}
