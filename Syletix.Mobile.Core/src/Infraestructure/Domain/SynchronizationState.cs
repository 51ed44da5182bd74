namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    /// <summary>
    /// Local change state of a row; the server receives it as an int (syncState).
    /// </summary>
    public enum SynchronizationState
    {
        Synchronized = 0,
        New = 1,
        Updated = 2,
        Deleted = 3,
        ChildUpdated = 4
    }
}
