/*
 * A Refit client that reads and saves productivity records on one route: GET returns them all, and
 * POST sends a batch.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.RestInterfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using global::SyleBex.Services;
    using Syletix.Mobile.Core.Infraestructure.Services.Models;
    using Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew;
    using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
    using Refit;

    public interface IProductivityNewRestService
    {
        [Get("/api/mobile/v2/productivity")]
        Task<IList<ProductivityNewGetDto>> GetAll([Header("Authorization")] string @token);

        /// <summary>
        /// The whole sequence is serialized as one body, and one list of MessageResultDto comes
        /// back.
        /// </summary>
        [Post("/api/mobile/v2/productivity")]
        Task<IList<MessageResultDto>> Save([Header("Authorization")] string @token,
            [Body]IEnumerable<ProductivityNewPostDto> productivityNews);
    }
}
