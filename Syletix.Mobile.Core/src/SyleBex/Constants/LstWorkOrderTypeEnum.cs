namespace Syletix.Mobile.Core.SyleBex.Constants
{
    /// <summary>
    /// Task type ids of a work order task (WorkOrderTaskDto.TaskTypeId): 1 comes from a work
    /// request, 3 is a preventive task.
    /// </summary>
    public enum LstWorkOrderTypeEnum
    {
        Solicitud = 1,
        Preventiva = 3
    }
}
