using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class WorkOrder : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int Number { get; set; }

        public DateTime CreatedDate { get; set; }

        public Guid? LayoutId { get; set; }

        public string Layout { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? CloseDate { get; set; }

        public DateTime? EndDate { get; set; }

        public int? StateId { get; set; }

        public string StateDescription { get; set; }

        public int? SupplierId { get; set; }

        public string Supplier { get; set; }

        public string Details { get; set; }

        public bool Internal { get; set; }

        public bool? According { get; set; }

        public bool WithAuthorization { get; set; }

        public bool? Authorization { get; set; }

        public SynchronizationState State { get; set; }
    }
}
