/*
 * Refit interface for the reference data the mobile app downloads from /api/mobile/v2/entities:
 * parameters, assets and their part structure, tasks, supplies, suppliers, traceables, staff,
 * answers, groups, layout, field configuration and categories. Every method takes the token string
 * and sends it unchanged as the Authorization header value. Refit generates the HTTP client and
 * deserializes each response into the declared return type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.FieldConfiguration;
using Refit;

namespace Syletix.Mobile.Core.Infraestructure.RestServices
{
    public interface IEntitiesRestService
    {
        /// <summary>
        /// Return types differ between IList and List. Refit fills whichever is declared, so
        /// changing one alters what callers receive.
        /// </summary>
        [Get("/api/mobile/v2/entities/parameters")]
        Task<IList<ParameterGetDto>> GetAllParameters([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/assets")]
        Task<List<AssetGetDto>> GetAllAssets([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/assets/structure")]
        Task<List<AssetPartGetDto>> GetAllStructure([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/assets/life-sheet")]
        Task<AssetLifeSheetDto> GetAssetLifeSheet([Header("Authorization")] string token,
            [Body] AssetLifeSheetFilterPostDto filter);

        /// <summary>
        /// AliasAs binds the parameter to the {assetId} placeholder, so an assetId of 42 requests
        /// /api/mobile/v2/entities/assets/attachments/42.
        /// </summary>
        [Get("/api/mobile/v2/entities/assets/attachments/{assetId}")]
        Task<IList<AttachmentGetDto>> GetAssetAttachments([Header("Authorization")] string token,
            [AliasAs("assetId")] int assetId);

        [Get("/api/mobile/v2/entities/tasks")]
        Task<List<TaskGetDto>> GetAllTasks([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/supplies")]
        Task<IList<SupplyGetDto>> GetAllSupplies([Header("Authorization")] string token);

        /// <summary>
        /// Returns asset-to-supply links, distinct from the plain supply list above.
        /// </summary>
        [Get("/api/mobile/v2/entities/supplies/assets")]
        Task<List<AssetSupplyGetDto>> GetAllAssetsSupplies([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/suppliers")]
        Task<List<SupplierGetDto>> GetAllSuppliers([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/traceables")]
        Task<List<TraceableGetDto>> GetAllTraceables([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/staff")]
        Task<List<StaffGetDto>> GetAllStaff([Header("Authorization")] string token);

        /// <summary>
        /// The only POST here. It sends a LocationPostDto for the staff member behind the token and
        /// reads back a bool.
        /// </summary>
        [Post("/api/mobile/v2/entities/staff/register-location")]
        Task<bool> RegisterLocation([Header("Authorization")] string token, [Body] LocationPostDto location);

        /// <summary>
        /// Answers are fetched grouped per task as AnswerByTaskGetDto.
        /// </summary>
        [Get("/api/mobile/v2/entities/answers-task")]
        Task<List<AnswerByTaskGetDto>> GetAllAnswersByTask([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/groups")]
        Task<IList<GroupGetDto>> GetAllGroups([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/layout")]
        Task<IList<LayoutGetDto>> GetLayout([Header("Authorization")] string token);

        /// <summary>
        /// Field configuration, layout and groups are UI and grouping metadata fetched alongside
        /// the domain entities, each in its own call.
        /// </summary>
        [Get("/api/mobile/v2/entities/field-configuration")]
        Task<IList<FieldConfigurationGetDto>> GetFieldConfiguration([Header("Authorization")] string token);

        [Get("/api/mobile/v2/entities/category")]
        Task<IList<CategoryGetDto>> GetCategories([Header("Authorization")] string token);
    }
}
