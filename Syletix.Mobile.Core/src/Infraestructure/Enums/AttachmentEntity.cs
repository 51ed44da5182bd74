namespace Syletix.Mobile.Core.Infraestructure.Enums
{
    /// <summary>
    /// Entity type id of the attachments owned by each kind of entity; the same values as
    /// AttachmentTypeId.
    /// </summary>
    public enum AttachmentEntity
    {
        WorkOrderTask = -1001
    }
}
