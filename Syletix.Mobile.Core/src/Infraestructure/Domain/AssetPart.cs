using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class AssetPart : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int PartId { get; set; }

        public int AssetId { get; set; }

        public string Key { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public int TypeId { get; set; }

        public bool Traceable { get; set; }
    }
}
