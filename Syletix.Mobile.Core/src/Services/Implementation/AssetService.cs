/*
 * Keeps a local asset store in step with the server and answers asset queries from it, with two
 * calls that go straight to the server. Synchronize replaces the whole local set with a fresh
 * download. GetAll, GetByKey and GetById read the repository and map rows to DTOs inside
 * ExecuteService in query mode. Before querying, GetAll works out which layouts to filter by from
 * the current user and an optional layout. The life sheet and attachment calls skip both the
 * repository and ExecuteService and build their own REST client.
 */
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.AssetsLifeSheet;
using SyleBex.Services;
using Refit;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class AssetService : BaseService, IAssetService
    {
        private readonly IAssetRepository _assetRepository;
        private readonly ILayoutService _layoutService;
        private readonly IUserService _userService;

        public AssetService(IAssetRepository assetRepository, IUserService userService, ILayoutService layoutService)
        {
            _assetRepository = assetRepository;
            _layoutService = layoutService;
            _userService = userService;
        }

        /// <summary>
        /// The download comes first, so if fetching fails the local assets stay as they were. Only
        /// after it succeeds are they all removed and the mapped list inserted.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                var client = BuildRestClientService<IEntitiesRestService>();

                var token = await GetToken();
                var assets = await client.GetAllAssets(token);

                await _assetRepository.RemoveAll();
                await _assetRepository.InsertList(assets.Select(s => AssetMapping.MapToDomain(s)));

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        /// <summary>
        /// The layout filter is resolved before ExecuteService runs. A given filterLayout wins and
        /// is flattened with GetAsPlain. With none, a user who has a layout gets every layout from
        /// the layout service. A user without one leaves the filter null, and null is what the
        /// repository receives.
        /// </summary>
        public async Task<List<AssetDto>> GetAll(bool onlyShowInWorkRequest, LayoutDto filterLayout = null)
        {
            var user = await _userService.Get().ConfigureAwait(false);
            IEnumerable<LayoutDto> layout = null;

            if (user.Layout != null && filterLayout == null)
            {
                var layouts = await _layoutService.GetAllAsPlain(null);
                layout = layouts;
            }
            else if (filterLayout != null)
            {
                layout = filterLayout.GetAsPlain();
            }

            return await ExecuteService(async () =>
            {
                // Each layout id goes as text, one parameter of the repository's IN list.
                return (await _assetRepository.GetAll(onlyShowInWorkRequest, layout?.Select(l => l.Id.ToString()))).Select(s => AssetMapping.MapToDto(s)).ToList();
            }, ServiceExecutionMode.Query);
        }

        public async Task<EntityDto> GetByKey(string key)
        {
            return await ExecuteService(async () =>
            {
                return AssetMapping.MapToEntityDto(await _assetRepository.GetByKey(key));
            }, ServiceExecutionMode.Query);
        }
        public async Task<AssetDto> GetById(int id)
        {
            return await ExecuteService(async () =>
            {
                return AssetMapping.MapToDto(await _assetRepository.GetById(id));
            }, ServiceExecutionMode.Query);
        }

        /// <summary>
        /// This call is not wrapped in ExecuteService, so exceptions from the client or the token
        /// call reach the caller directly. Both filter dates are turned into date DTOs first, and
        /// the server result is returned unmapped.
        /// </summary>
        public async Task<AssetLifeSheetDto> GetAssetLifeSheet(AssetLifeSheetFilterDto filter)
        {
            var client = RestService.For<IEntitiesRestService>(GetApiURL());
            var token = await GetToken();

            var result = await client.GetAssetLifeSheet(token, new AssetLifeSheetFilterPostDto()
            {
                AssetId = filter.Asset.Id,
                DateFrom = filter.DateFrom.MapToDateDto(),
                DateTo = filter.DateTo.MapToDateDto()
            });

            return result;
        }

        public async Task<IList<AttachmentDto>> GetAttachments(int assetId)
        {
            var client = RestService.For<IEntitiesRestService>(GetApiURL());
            var token = await GetToken();

            var result = await client.GetAssetAttachments(token, assetId);

            return result.Select(a => AttachmentMapping.MapToDto(a)).ToList();
        }
    }
}
