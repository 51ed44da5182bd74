/*
 * Refit interface for checklist traffic under /api/mobile/v2/checklists. Each call sends the
 * caller's token string as the Authorization header value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using Refit;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface IChecklistRestService
    {
        /// <summary>
        /// Downloads the checklists as ChecklistGetDto items.
        /// </summary>
        [Get("/api/mobile/v2/checklists")]
        Task<IList<ChecklistGetDto>> GetAll([Header("Authorization")] string token);

        /// <summary>
        /// Supplies come from a checklist-specific route, separate from the entities supplies
        /// endpoint.
        /// </summary>
        [Get("/api/mobile/v2/checklists/supplies")]
        Task<IList<SupplyGetDto>> GetSupplies([Header("Authorization")] string token);

        /// <summary>
        /// Uploads a batch of checklists and receives a list of MessageResultDto results.
        /// </summary>
        [Post("/api/mobile/v2/checklists")]
        Task<IList<MessageResultDto>> Save([Header("Authorization")] string token,
            [Body] IEnumerable<ChecklistPostDto> checklists);
    }
}
