using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class CategoryDetail : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public Guid CategoryId { get; set; }

        public string Type { get; set; }

        public string Ids { get; set; }
    }
}
