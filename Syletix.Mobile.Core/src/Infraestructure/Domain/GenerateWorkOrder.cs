using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class GenerateWorkOrder : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public int? GroupId { get; set; }

        public int? TasksGroupId { get; set; }

        public bool Internal { get; set; }

        public int? SupplierId { get; set; }

        public SynchronizationState State { get; set; }
    }
}
