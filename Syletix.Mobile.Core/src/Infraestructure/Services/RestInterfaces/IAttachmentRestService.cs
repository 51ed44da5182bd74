/*
 * A Refit client that downloads one attachment by its id.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.RestInterfaces
{
    using System.Net.Http;
    using System.Threading.Tasks;
    using Refit;

    public interface IAttachmentRestService
    {
        /// <summary>
        /// Refit puts attachmentId into the path, and the trailing "false" segment is fixed. The
        /// raw response is returned, so the caller reads the content.
        /// </summary>
        [Get("/api/attachment/get-file/{attachmentId}/false")]
        Task<HttpResponseMessage> Download([Header("Authorization")] string authorization,
            [AliasAs("attachmentId")] int attachmentId);
    }
}
