using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Localization;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment
{
    /// <summary>
    /// A file attached to an entity. Id is the local id, AttachmentId the server's; FilePath is
    /// set once the file has been written to the device.
    /// </summary>
    public class AttachmentDto : IListItem
    {
        public int Id { get; set; }

        public int AttachmentId { get; set; }

        public int EntityId { get; set; }

        public int EntityTypeId { get; set; }

        public int? OriginalEntityTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string FileType { get; set; }

        public int FileSize { get; set; }

        public byte[] Data { get; set; }

        public string FilePath { get; set; }

        public string Entity { get; set; }

        public DateTime Date { get; set; }

        public SynchronizationState State { get; set; }

        public string NumberString => Name;

        public string DeletedMessage => string.Format(AppResources.ItemDeleted, NumberString);

        public bool CanBeSwiped { get; set; } = true;

        public bool CanBeSwipedLeft { get; set; } = true;

        public bool CanBeSwipedRight { get; set; } = true;

        public bool CurrentlySelected { get; set; }

        public bool Selected { get; set; }

        public bool CanBeSelected => true;
    }
}
