/*
 * Exposes the domain Task entity, referenced through the TaskM alias, via ITaskRepository using
 * only inherited BaseRepository data access.
 */
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using SyleBex.Repository;
using TaskM = Syletix.Mobile.Core.Infraestructure.Domain.Entities.Task;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Implementation
{
    public class TaskRepository : BaseRepository<TaskM>, ITaskRepository
    {
        public TaskRepository()
        {
        }
    }
}
