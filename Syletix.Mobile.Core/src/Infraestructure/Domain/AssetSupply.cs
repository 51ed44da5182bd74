using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class AssetSupply : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int AssetId { get; set; }

        public int SupplyId { get; set; }
    }
}
