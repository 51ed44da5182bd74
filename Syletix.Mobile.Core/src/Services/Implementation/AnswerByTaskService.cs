using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Repository.Interfaces;
using Syletix.Mobile.Core.Infraestructure.RestServices;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using SyleBex.Services;

namespace Syletix.Mobile.Core.Services.Implementation
{
    public class AnswerByTaskService : BaseService, IAnswerByTaskService
    {
        private readonly IAnswerByTaskRepository _answerByTaskRepository;

        public AnswerByTaskService(IAnswerByTaskRepository answerByTaskRepository)
        {
            _answerByTaskRepository = answerByTaskRepository;
        }

        /// <summary>
        /// Replaces the synchronized answers with the server's list; the download finishes before
        /// any row is removed.
        /// </summary>
        public override async Task<bool> Synchronize(bool forceSync = false, CurrentlySyncing currentlySyncing = null)
        {
            return await ExecuteService(
                async () =>
                {
                    var service = BuildRestClientService<IEntitiesRestService>();

                    var token = await GetToken();

                    var answers = await service.GetAllAnswersByTask(token);

                    await _answerByTaskRepository.RemoveAllSynchronized();
                    await _answerByTaskRepository.InsertList(answers.Select(s => AnswerByTaskMapping.MapToDomain(s)));

                    return true;
                }, ServiceExecutionMode.Synchronization, forceSync);
        }

        /// <summary>
        /// The answers allowed for a task, as parameters: AnswerId becomes Id, Answer the
        /// description and AnswerParameter3 Parameter3 (read as "NA" by the checklist).
        /// </summary>
        public async Task<IList<ParameterDto>> GetByTaskId(int taskId)
        {
            return await ExecuteService(
                async () =>
                {
                    var answers = await _answerByTaskRepository.GetByTaskId(taskId);

                    return answers.Select(s => new ParameterDto
                    {
                        Id = s.AnswerId,
                        Description = s.Answer,
                        Parameter3 = s.AnswerParameter3,
                    }).ToList();
                }, ServiceExecutionMode.Query);
        }

        public async Task<bool> HasAnswers(int taskId)
        {
            return await ExecuteService(
                async () =>
                {
                    return await _answerByTaskRepository.HasAnswers(taskId);
                }, ServiceExecutionMode.Query);
        }
    }
}
