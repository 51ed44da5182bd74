/*
 * Converts an answer-by-task record from the service into the domain AnswerByTask. It copies the
 * answer id, answer text, third parameter and task id unchanged.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using SyleBex.Support;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class AnswerByTaskMapping
    {
        public static AnswerByTask MapToDomain(this AnswerByTaskGetDto answer)
        {
            // A null input returns null instead of throwing, so callers can map an optional answer
            // without checking it first.
            if (answer == null) return null;
            return new AnswerByTask
            {
                AnswerId = answer.AnswerId,
                Answer = answer.Answer,
                AnswerParameter3 = answer.AnswerParameter3,
                TaskId = answer.TaskId
            };
        }
    }
}
