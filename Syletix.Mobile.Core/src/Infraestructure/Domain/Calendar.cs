using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Calendar : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Asset { get; set; }

        public string Part { get; set; }

        public string Task { get; set; }

        public DateTime PlannedDate { get; set; }
    }
}
