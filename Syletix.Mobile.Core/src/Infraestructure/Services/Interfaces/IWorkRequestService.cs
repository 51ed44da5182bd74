/*
 * Work requests: list and authorization list, load, save, delete, set authorization on or off, and
 * generate a work order from a GenerateWorkOrderDto.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IWorkRequestService : IBaseService
    {
        Task<List<WorkRequestListItem>> GetList();

        Task<List<WorkRequestListItem>> GetAuthorizationList();

        Task<WorkRequestDto> GetById(int id);

        Task Save(WorkRequestDto workRequest);

        Task Delete(int id);

        Task SetAutorization(int id, bool authorize);

        /// <summary>
        /// Takes the same GenerateWorkOrderDto type that IWorkOrderRestService.Generate posts.
        /// </summary>
        Task Generate(GenerateWorkOrderDto workOrder);
    }
}
