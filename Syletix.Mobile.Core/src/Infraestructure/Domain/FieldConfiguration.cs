using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class FieldConfiguration : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int Field { get; set; }

        public string Label { get; set; }

        public int OptionMenu { get; set; }

        public int? CustomField { get; set; }

        public int? Type { get; set; }

        public string Options { get; set; }

        public Guid? CategoryId { get; set; }

        public bool CanView { get; set; }

        public bool CanEdit { get; set; }

        public bool Required { get; set; }
    }
}
