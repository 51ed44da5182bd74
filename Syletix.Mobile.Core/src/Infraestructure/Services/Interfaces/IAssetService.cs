/*
 * Asset queries: listing, lookup by numeric id or by string key, the asset's life sheet and its
 * attachments. GetByKey returns an EntityDto rather than an AssetDto.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.AssetsLifeSheet;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IAssetService : IBaseService
    {
        /// <summary>
        /// filterLayout may be omitted.
        /// </summary>
        Task<List<AssetDto>> GetAll(bool onlyShowInWorkRequest, LayoutDto filterLayout = null);

        Task<AssetDto> GetById(int id);

        Task<EntityDto> GetByKey(string key);

        Task<AssetLifeSheetDto> GetAssetLifeSheet(AssetLifeSheetFilterDto filter);

        Task<IList<AttachmentDto>> GetAttachments(int assetId);
    }
}
