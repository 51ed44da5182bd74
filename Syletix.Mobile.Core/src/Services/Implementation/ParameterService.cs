/*
 * Keeps a local store of parameters in step with the server and serves them back as DTOs.
 * Synchronize fetches every parameter through the entities REST client using a token, then
 * replaces the local table wholesale. GetAll and GetDefault read that table by parameter type.
 * Each operation runs inside ExecuteService, which is given the execution mode and, for
 * synchronization, the forceSync flag.
 */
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
using SyleBex.Services;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class ParameterService : BaseService, IParameterService
    {
        private readonly IParameterRepository _parameterRepository;

        public ParameterService(IParameterRepository parameterRepository)
        {
            _parameterRepository = parameterRepository;
        }

        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(
                async () =>
                {
                    var service = BuildRestClientService<IEntitiesRestService>();

                    var token = await GetToken();

                    var parameters = await service.GetAllParameters(token);

                    // The server list is fetched before anything is removed, so an exception from
                    // GetAllParameters leaves the existing local rows in place.
                    await _parameterRepository.RemoveAll();
                    // Select is deferred, so MapToDomain runs for each item only as InsertList
                    // enumerates the sequence.
                    await _parameterRepository.InsertList(parameters.Select(s => ParameterMapping.MapToDomain(s)));

                    return true;
                }, ServiceExecutionMode.Synchronization, forceSync);
        }

        public async Task<List<ParameterDto>> GetAll(string parameterType)
        {
            return await ExecuteService(
                async () =>
                {

                    // The repository filters by parameterType, and the mapped result is
                    // materialized with ToList so the caller gets a concrete list.
                    var parameters = await _parameterRepository.GetAll(parameterType);

                    return parameters.Select(s => ParameterMapping.MapToDto(s)).ToList();
                }, ServiceExecutionMode.Query);
        }


        public async Task<ParameterDto> GetDefault(string parameterType)
        {
            return await ExecuteService(
                async () =>
                {
                    return ParameterMapping.MapToDto(await _parameterRepository.GetDefault(parameterType));
                }, ServiceExecutionMode.Query);
        }
    }
}
