/*
 * Lists tasks as TaskDto items, plus the shared IBaseService members.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface ITaskService : IBaseService
    {
        Task<List<TaskDto>> GetAll();
    }
}
