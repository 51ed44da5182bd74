namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment
{
    /// <summary>
    /// Entity type id stored on the attachments of each owner kind (Attachment.EntityTypeId).
    /// </summary>
    public enum AttachmentTypeId
    {
        WorkOrderTask = -1001,
        WorkRequest = -1002
    }
}
