/*
 * Keeps a local store of asset parts as a full copy of the server's structure list and reads it
 * back by asset. Synchronize runs inside BaseService.ExecuteService in synchronization mode. It
 * fetches every part with a fresh token, clears the repository and inserts the mapped list.
 * GetByAssetId reads only from the repository, so it returns whatever the last completed sync
 * stored.
 */
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using SyleBex.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class AssetPartService : BaseService, IAssetPartService
    {
        private readonly IAssetPartRepository _assetPartRepository;

        public AssetPartService(IAssetPartRepository assetPartRepository)
        {
            _assetPartRepository = assetPartRepository;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                var entitiesRestService = BuildRestClientService<IEntitiesRestService>();
                var parts = await entitiesRestService.GetAllStructure(await GetToken());

                // Clearing before inserting makes each sync a full replacement rather than a
                // merge, so parts no longer returned by the server disappear locally.
                await _assetPartRepository.RemoveAll();
                await _assetPartRepository.InsertList(parts.Select(s => s.MapToDomain()));

                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }

        public async Task<List<PartDto>> GetByAssetId(int assetId)
        {
            // Each stored part is mapped to a DTO, and the result is materialised into a List.
            return (await _assetPartRepository.GetByAssetId(assetId)).Select(x => x.MapToDto()).ToList();
        }
    }
}
