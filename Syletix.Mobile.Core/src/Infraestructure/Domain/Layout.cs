using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    /// <summary>
    /// Guid-keyed: Id is the server's Guid; IEntity.Id is implemented explicitly, is not a column
    /// and is not used.
    /// </summary>
    public class Layout : IEntity
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        int IEntity.Id { get; set; }

        public string Description { get; set; }

        public Guid Parent { get; set; }

        public int Level { get; set; }

        public int Sequence { get; set; }

        public string Path { get; set; }
    }
}
