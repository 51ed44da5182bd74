using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Attachment files already downloaded to the device.
    /// </summary>
    public interface IFileDownloadRepository : IBaseRepository<FileDownload>
    {
    }
}
