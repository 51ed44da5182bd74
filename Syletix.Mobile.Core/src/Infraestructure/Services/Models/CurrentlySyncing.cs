using Syletix.Mobile.Core.Infraestructure.Domain;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    /// <summary>
    /// The item a screen is saving right now (with its children, e.g. tasks and their
    /// attachments), passed to the sync so it handles that item as coming from the UI.
    /// </summary>
    public class CurrentlySyncing
    {
        public int Id { get; set; }

        public SynchronizationState State { get; set; }

        public IEnumerable<CurrentlySyncing> Children1 { get; set; }
    }
}
