/*
 * Pairs a task feedback object with a user. It is a plain data holder with no logic.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskDataDto
    {
        public WorkOrderTaskFeedbackDto WorkOrderTaskFeedback { get; set; }

        public UserDto User { get; set; }
    }
}
