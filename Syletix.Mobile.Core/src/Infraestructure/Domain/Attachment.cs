using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Attachment : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int AttachmentId { get; set; }

        public Guid Guid { get; set; }

        public int EntityId { get; set; }

        public int EntityTypeId { get; set; }

        public int? OriginalEntityTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string FileType { get; set; }

        public int FileSize { get; set; }

        public byte[] Data { get; set; }

        public string Entity { get; set; }

        public DateTime Date { get; set; }

        public SynchronizationState State { get; set; }
    }
}
