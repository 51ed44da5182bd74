using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Checklist : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int Number { get; set; }

        public int TemplateId { get; set; }

        public string Description { get; set; }

        public DateTime CreatedDate { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public Guid? LayoutId { get; set; }

        public string Details { get; set; }

        public SynchronizationState State { get; set; }
    }
}
