/*
 * Checklist reads and saves: the list view, a checklist with optional details, its assets and
 * details filtered by asset, day, year and month, and lookups by asset or QR key.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IChecklistService : IBaseService
    {
        Task<List<ChecklistListItem>> GetList();

        /// <summary>
        /// loadDetails defaults to false.
        /// </summary>
        Task<ChecklistDto> GetById(int id, bool loadDetails = false);

        Task Save(ChecklistDto checklist);

        Task<List<EntityDto>> GetAvailableAssets(int day, int checklistId);

        Task<List<ChecklistDetailDto>> GetAllDetails();

        Task<IList<int>> GetChecklistIdByAssetId(int assetId);

        Task<IList<int>> GetChecklistIdNotFinished(int assetId);

        Task<ChecklistDetailDto> GetFirstItem(int checklistId);

        /// <summary>
        /// The three filter lookups share checklistId, year and month and differ by selector: none,
        /// a QR key string or an asset id.
        /// </summary>
        Task<ChecklistDetailDto> GetPreFilter(int checklistId, int year, int month);

        Task<ChecklistDetailDto> GetPreFilterByQRKey(int checklistId, string qrKey, int year, int month);

        Task<ChecklistDetailDto> GetFilter(int checklistId, int assetId, int year, int month);

        /// <summary>
        /// assetId is nullable here, unlike in GetFilter.
        /// </summary>
        Task<List<ChecklistDetailDto>> GetDetails(int checklistId, int? assetId, int day);

        Task<List<EntityDto>> GetAssets(int checklistId);
    }
}
