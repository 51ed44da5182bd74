using Syletix.Mobile.Core.Infraestructure.Domain;
using SyleBex.Repository;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Repository.Interfaces
{
    /// <summary>
    /// Possible answers of each task.
    /// </summary>
    public interface IAnswerByTaskRepository : IBaseRepository<AnswerByTask>
    {
        Task<List<AnswerByTask>> GetByTaskId(int taskId);

        Task RemoveAllSynchronized();

        Task<bool> HasAnswers(int taskId);
    }
}
