namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    /// <summary>
    /// Carries a paused flag and a reason text. It has no logic.
    /// </summary>
    public class WorkOrderTaskFeedbackPauseTaskDto
    {
        public bool Paused { get; set; }

        public string Reason { get; set; }
    }
}
