/*
 * Keeps a local store of traceable records in step with a remote entities service and serves them
 * back as DTOs filtered by structure. Synchronize runs inside ExecuteService in Synchronization
 * mode. It builds a REST client, gets a token, downloads every traceable, clears the repository
 * and inserts the mapped domain objects. GetByStructure reads only from the repository, so it
 * returns what the last synchronization stored.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using SyleBex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Syletix.Mobile.Core.Infraestructure.Services.Implementation
{
    public class TraceableService : BaseService, ITraceableService
    {
        private readonly ITraceableRepository _traceableRepository;
        public TraceableService(ITraceableRepository traceableRepository)
        {
            _traceableRepository = traceableRepository;
        }
        #region Implements IBaseService
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(async () =>
            {
                var restClient = BuildRestClientService<IEntitiesRestService>();
                var token = await GetToken();
                var traceables = await restClient.GetAllTraceables(token);
                // The clear runs only after the download has returned, so a failed fetch leaves
                // the stored rows as they were. RemoveAll and InsertList are separate awaits,
                // though, so a failing insert leaves the store empty.
                await _traceableRepository.RemoveAll();
                await _traceableRepository.InsertList(traceables.Select(s => TraceableMapping.MapToDomain(s)));
                return true;
            }, ServiceExecutionMode.Synchronization, forceSync);
        }
        #endregion Implements IBaseService
        public async Task<List<TraceableDto>> GetByStructure(int assetId, int partId)
        {
            var structureList = await _traceableRepository.GetByStructure(assetId, partId);
            return structureList.Select(x => TraceableMapping.MapToDto(x)).ToList();
        }
    }
}
