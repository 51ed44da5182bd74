using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using SyleBex.Services;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class SupplyService : BaseService, ISupplyService
    {
        private readonly ISupplyRepository _supplyRepository;
        private readonly IAssetSupplyRepository _assetSupplyRepository;

        public SupplyService(ISupplyRepository supplyRepository, IAssetSupplyRepository assetSupplyRepository)
        {
            _supplyRepository = supplyRepository;
            _assetSupplyRepository = assetSupplyRepository;
        }

        /// <summary>
        /// Replaces the local supply catalog (with the supplies bound to a structure) and the
        /// asset-supply links with the server's lists. The downloads finish before anything is removed, so a failed request keeps the old rows.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(
                async () =>
                {
                    var service = BuildRestClientService<IEntitiesRestService>();

                    var token = await GetToken();

                    var supplies = await service.GetAllSupplies(token);
                    var assetSupplies = await service.GetAllAssetsSupplies(token);
                    // The supplies bound to an asset, part and task, which checklist details offer.
                    var structureSupplies = await BuildRestClientService<IChecklistRestService>().GetSupplies(token);

                    await _supplyRepository.RemoveAll();
                    await _supplyRepository.InsertList(supplies.Concat(structureSupplies).Select(s => SupplyMapping.MapToDomain(s)));

                    await _assetSupplyRepository.RemoveAll();
                    await _assetSupplyRepository.InsertList(assetSupplies.Select(s => new AssetSupply
                    {
                        AssetId = s.AssetId,
                        SupplyId = s.SupplyId,
                    }));

                    return true;
                }, ServiceExecutionMode.Synchronization, forceSync);
        }

        /// <summary>
        /// Catalog tools (rows tied to no asset, part or task).
        /// </summary>
        public async Task<List<SupplyDto>> GetTools()
        {
            return await ExecuteService(
                async () =>
                {
                    var tools = await _supplyRepository.GetAll(true);

                    return tools.Select(s => SupplyMapping.MapToDto(s)).ToList();
                }, ServiceExecutionMode.Query);
        }

        /// <summary>
        /// Catalog materials that the asset admits, by the asset-supply links.
        /// </summary>
        public async Task<List<SupplyDto>> GetSupplies(int assetId)
        {
            return await ExecuteService(
                async () =>
                {
                    var supplyIds = (await _assetSupplyRepository.GetByAssetId(assetId)).Select(a => a.SupplyId).ToList();
                    var supplies = await _supplyRepository.GetAll(false);

                    return supplies.Where(s => supplyIds.Contains(s.Id)).Select(s => SupplyMapping.MapToDto(s)).ToList();
                }, ServiceExecutionMode.Query);
        }

        public async Task<IList<SupplyDto>> GetByStructure(int assetId, int partId, int taskId)
        {
            return await ExecuteService(
                async () =>
                {
                    var supplies = await _supplyRepository.GetByStructure(assetId, partId, taskId);

                    return supplies.Select(s => SupplyMapping.MapToDto(s)).ToList();
                }, ServiceExecutionMode.Query);
        }
    }
}
