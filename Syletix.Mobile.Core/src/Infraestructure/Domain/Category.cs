using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    /// <summary>
    /// Guid-keyed: Id is the server's Guid; IEntity.Id is implemented explicitly, is not a column
    /// and is not used.
    /// </summary>
    public class Category : IEntity
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        int IEntity.Id { get; set; }

        public Guid Parent { get; set; }

        public string Description { get; set; }

        public int Order { get; set; }

        public bool IsContainer { get; set; }

        public bool IsLink { get; set; }

        public string Link { get; set; }

        public bool InclusiveUserGroup { get; set; }

        public bool InclusiveEquipmentType { get; set; }

        public byte[] Icon { get; set; }
    }
}
