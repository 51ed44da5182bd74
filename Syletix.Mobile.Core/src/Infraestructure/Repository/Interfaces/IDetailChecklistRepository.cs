using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Details (asset and day) of each checklist.
    /// </summary>
    public interface IDetailChecklistRepository : IBaseRepository<ChecklistDetail>
    {
        Task<List<ChecklistDetail>> GetAllByChecklistId(int checklistId);

        Task<List<ChecklistDetail>> GetAllUnsynchronized();

        Task<List<ChecklistDetail>> GetAvailableAssets(int day, int checklistId);

        Task<IList<int>> GetChecklistIdByAssetId(int assetId);

        Task<IList<ChecklistDetail>> GetDetailsNotFinishedByAssetId(int assetId);

        Task<ChecklistDetail> GetFirstItem(int checklistId);

        Task<IList<ChecklistDetail>> GetPreFilter(int checklistId, int year, int month);

        Task<IList<ChecklistDetail>> GetPreFilterByQRKey(int checklistId, string qrKey, int year, int month);

        Task<ChecklistDetail> GetFilter(int checklistId, int assetId, int year, int month);

        Task<List<ChecklistDetail>> GetDetails(int checklistId, int? assetId, int day);

        Task<List<Asset>> GetAssets(int checklistId);

        Task RemoveAllSynchronized();

        Task RemoveAllByChecklistId(int checklistId);
    }
}
