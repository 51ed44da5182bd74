/*
 * Pairs a work order with one of its complementary tasks.
 */
namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderComplementaryTaskFeedbackDto
    {
        public WorkOrderDto WorkOrder { get; set; }
        public WorkOrderComplementaryTaskDto ComplementaryTask { get; set; }
    }
}
