/*
 * Task-scoped answers: GetByTaskId returns them as ParameterDto items, and HasAnswers reports
 * whether a task has any.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Interfaces
{
    public interface IAnswerByTaskService : IBaseService
    {
        Task<IList<ParameterDto>> GetByTaskId(int taskId);

        Task<bool> HasAnswers(int taskId);
    }
}
