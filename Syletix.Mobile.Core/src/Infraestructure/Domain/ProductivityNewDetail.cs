using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class ProductivityNewDetail : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int ProductivityNewId { get; set; }

        public int AssetId { get; set; }

        public string Asset { get; set; }

        public SynchronizationState State { get; set; }
    }
}
