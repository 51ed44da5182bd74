/*
 * Maps answers chosen for work order tasks between the server get DTO, the generic ParameterDto
 * used for answer options, the local domain record and an id-only post reference.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class WorkOrderTaskAnswerMapping
    {
        public static WorkOrderTaskAnswer MapToDomain(this WorkOrderTaskAnswerGetDto workOrderTaskAnswer)
        {
            return new WorkOrderTaskAnswer
            {
                WorkOrderTaskId = workOrderTaskAnswer.WorkOrderTaskId,
                AnswerId = workOrderTaskAnswer.AnswerId,
                Answer = workOrderTaskAnswer.Answer
            };
        }

        /// <summary>
        /// The option's Id and Description become AnswerId and Answer. The task id comes from the
        /// caller because ParameterDto has no link to a task.
        /// </summary>
        public static WorkOrderTaskAnswer MapToDomain(this ParameterDto workOrderTaskAnswer, int workOrderTaskId)
        {
            return new WorkOrderTaskAnswer
            {
                WorkOrderTaskId = workOrderTaskId,
                AnswerId = workOrderTaskAnswer.Id,
                Answer = workOrderTaskAnswer.Description
            };
        }

        /// <summary>
        /// Posts the answer as a bare id reference, without the answer text or task id.
        /// </summary>
        public static EntityPostDto MapToPostDto(this WorkOrderTaskAnswer workOrderTaskAnswer)
        {
            return new EntityPostDto
            {
                Id = workOrderTaskAnswer.AnswerId
            };
        }

        /// <summary>
        /// Reverses the ParameterDto overload of MapToDomain, dropping the task id.
        /// </summary>
        public static ParameterDto MapToParameterDto(this WorkOrderTaskAnswer workOrderTaskAnswer)
        {
            return new ParameterDto
            {
                Id = workOrderTaskAnswer.AnswerId,
                Description = workOrderTaskAnswer.Answer
            };
        }
    }
}
