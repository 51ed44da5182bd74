namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment
{
    /// <summary>
    /// Entity type ids of work order attachments: task attachments and complementary task
    /// signatures.
    /// </summary>
    public enum FormType
    {
        WorkOrder = -1001,
        WorkOrderComplementaryTask = -1003
    }
}
