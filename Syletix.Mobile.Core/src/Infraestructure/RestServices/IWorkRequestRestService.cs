/*
 * Refit contract for work requests in the same shape as the work-order client: an authorised GET
 * of all items and a POST of a batch that returns a list of MessageResultDto.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface IWorkRequestRestService
    {
        [Get("/api/mobile/v2/workrequests")]
        Task<IList<WorkRequestGetDto>> GetAll([Header("Authorization")] string token);

        [Post("/api/mobile/v2/workrequests")]
        Task<IList<MessageResultDto>> Save([Header("Authorization")] string token, [Body] IEnumerable<WorkRequestPostDto> workRequests);
    }
}
