using System;

namespace Syletix.Mobile.Core.Models
{
    /// <summary>
    /// One area of the synchronization screen: when it last synchronized and its last error.
    /// </summary>
    public class SynchronizationListItem
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public DateTime LastSynchronizationDate { get; set; }

        public string Errors { get; set; }
    }
}
