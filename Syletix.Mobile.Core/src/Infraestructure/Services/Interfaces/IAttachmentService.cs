/*
 * Fetches an attachment by id, or through DownloadFromInternet from a given AttachmentDto,
 * alongside the IBaseService members.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IAttachmentService : IBaseService
    {
        Task<AttachmentDto> Download(int id);

        Task<AttachmentDto> DownloadFromInternet(AttachmentDto attachment);
    }
}
