using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Traceable : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int TraceableId { get; set; }

        public int SupplyId { get; set; }

        public string Description { get; set; }

        public int AssetId { get; set; }

        public int PartId { get; set; }

        public string SupplyKey { get; set; }

        public string Serial { get; set; }

        public int SupplyTypeId { get; set; }

        public string SupplyType { get; set; }
    }
}
