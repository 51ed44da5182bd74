/*
 * Gives FileDownload storage the base repository's operations and adds no queries or rules of its
 * own.
 */
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class FileDownloadRepository : BaseRepository<FileDownload>, IFileDownloadRepository
    {
    }
}
