/*
 * Refit contract for the work-order endpoints: a GET lists them, a POST uploads a list and returns
 * a list of MessageResultDto, and generate posts one GenerateWorkOrderDto.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Refit;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface IWorkOrderRestService
    {
        [Get("/api/mobile/v2/workorders")]
        Task<IList<WorkOrderGetDto>> GetAll([Header("Authorization")] string token);

        [Post("/api/mobile/v2/workorders")]
        Task<IList<MessageResultDto>> Save([Header("Authorization")] string token, [Body] IList<WorkOrderPostDto> workOrders);

        /// <summary>
        /// Typed as a plain Task, so no response body is read.
        /// </summary>
        [Post("/api/mobile/v2/workorders/generate")]
        Task Generate([Header("Authorization")] string token, [Body] GenerateWorkOrderDto generateWo);
    }
}
