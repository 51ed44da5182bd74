using SyleBex.Repository;
using TaskM = Syletix.Mobile.Core.Infraestructure.Domain.Entities.Task;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Task catalog; TaskM aliases the domain Task so it does not clash with
    /// System.Threading.Tasks.Task.
    /// </summary>
    public interface ITaskRepository : IBaseRepository<TaskM>
    {
    }
}
