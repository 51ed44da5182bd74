using SQLite;
using SyleBex.Model;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class ChecklistSupply : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int ChecklistDetailId { get; set; }

        public int SupplyId { get; set; }

        public string Supply { get; set; }

        public int TypeId { get; set; }

        public string Type { get; set; }

        public bool IsTool { get; set; }

        public double? Necessary { get; set; }

        public double? Consumed { get; set; }

        public double? Cost { get; set; }
    }
}
