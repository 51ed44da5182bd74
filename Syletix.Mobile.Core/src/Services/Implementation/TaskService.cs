using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
    public class TaskService : BaseService, ITaskService
    {
        private readonly ITaskRepository _taskRepository;

        public TaskService(ITaskRepository taskRepository)
        {
            _taskRepository = taskRepository;
        }

        /// <summary>
        /// Replaces the local task catalog with the server's list. The download runs before
        /// anything is removed, so a failed request leaves the old rows in place.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(
                async () =>
                {
                    var service = BuildRestClientService<IEntitiesRestService>();

                    var token = await GetToken();

                    var tasks = await service.GetAllTasks(token);

                    await _taskRepository.RemoveAll();
                    await _taskRepository.InsertList(tasks.Select(s => TaskMapping.MapToDomain(s)));

                    return true;
                }, ServiceExecutionMode.Synchronization, forceSync);
        }

        /// <summary>
        /// Local read of what the last successful Synchronize stored.
        /// </summary>
        public async Task<List<TaskDto>> GetAll()
        {
            return await ExecuteService(
                async () =>
                {
                    var tasks = await _taskRepository.GetAll();

                    return tasks.Select(s => TaskMapping.MapToDto(s)).ToList();
                }, ServiceExecutionMode.Query);
        }
    }
}
