/*
 * Fetches attachment bytes and caches them as local files, recording each file's path in a
 * file-download table keyed by the attachment's AttachmentId. Download looks up the attachment
 * row, then takes one of two routes. On a cache miss it downloads the bytes, writes the file and
 * records its path. On a hit it reads the recorded path, downloading again if the file is gone.
 * DownloadFromInternet skips the table and only writes the file. Both network routes go through
 * DownloadDataFromInternet, which needs a connection and an API token.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.RestInterfaces;
using Syletix.Mobile.Core.Infraestructure.Support;
using Refit;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using FileNotFoundException = System.IO.FileNotFoundException;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class AttachmentService : BaseService, IAttachmentService
    {
        private readonly IAttachmentRepository _attachmentRepository;
        private readonly IFileDownloadRepository _fileDownloadRepository;
        private readonly IFileManagerService _fileManagerService;

        public AttachmentService(IAttachmentRepository attachmentRepository, IFileDownloadRepository fileDownloadRepository, IFileManagerService fileManagerService)
        {
            _attachmentRepository = attachmentRepository;
            _fileDownloadRepository = fileDownloadRepository;
            _fileManagerService = fileManagerService;
        }

        /// <summary>
        /// Throws NotSupportedException on every call, so this service cannot take part in
        /// synchronization.
        /// </summary>
        public override Task<bool> Synchronize(bool forceSync, CurrentlySyncing currentlySyncing = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the attachment DTO with Data and FilePath filled in. The id argument is the
        /// attachment row's key, while the cache lookup uses the DTO's AttachmentId.
        /// </summary>
        public async Task<AttachmentDto> Download(int id)
        {
            var attachment = (await _attachmentRepository.GetById(id)).MapToDto();

            var fileDownload = await _fileDownloadRepository.GetById(attachment.AttachmentId);

            if (fileDownload == null)
            {
                // Cache miss: the bytes are downloaded and written under the attachment name, and
                // the path Write returns is stored so later calls can read from disk.
                var data = await DownloadDataFromInternet(attachment.AttachmentId);

                fileDownload = new FileDownload
                {
                    Id = attachment.AttachmentId,
                    Name = attachment.Name,
                    Path = await _fileManagerService.Write(attachment.Name, data),
                };

                await _fileDownloadRepository.Insert(fileDownload);

                attachment.Data = data;
            }
            else
            {
                try
                {
                    // A FileNotFoundException from the platform read means the recorded file has
                    // gone, so the bytes are fetched again and rewritten under the attachment
                    // name.
                    attachment.Data = await _fileManagerService.Read(fileDownload.Path);
                }
                catch (FileNotFoundException)
                {
                    attachment.Data = await DownloadDataFromInternet(attachment.AttachmentId);
                    await _fileManagerService.Write(attachment.Name,
                        attachment.Data);
                }
            }

            // In both branches the reported path is taken from the FileDownload record.
            attachment.FilePath = fileDownload.Path;

            return attachment;
        }

        /// <summary>
        /// Downloads on every call and neither reads nor updates the file-download table. FilePath
        /// is set to where Write stored the bytes, while Data on the given DTO is left unchanged.
        /// </summary>
        public async Task<AttachmentDto> DownloadFromInternet(AttachmentDto attachment)
        {
            var data = await DownloadDataFromInternet(attachment.AttachmentId);
            attachment.FilePath = await _fileManagerService.Write(attachment.Name, data);

            return attachment;
        }

        /// <summary>
        /// Without a connection this throws NoInternetConnectionException before any client is
        /// built. With one, it returns the response body only for HTTP 200; any other status code
        /// yields null rather than an exception.
        /// </summary>
        private async Task<byte[]> DownloadDataFromInternet(int id)
        {
            if (Utils.HasInternetConnection())
            {
                byte[] data = null;
                // Builds a Refit client straight from the API URL, and the token is passed on each
                // call.
                var attachmentService =
                    RestService.For<IAttachmentRestService>(GetApiURL());

                HttpResponseMessage response =
                    await attachmentService.Download(await GetToken(), id);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                }

                return data;
            }

            throw new NoInternetConnectionException();
        }
    }
}
