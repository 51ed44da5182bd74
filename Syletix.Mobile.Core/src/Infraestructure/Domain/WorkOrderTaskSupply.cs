using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class WorkOrderTaskSupply : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int ResourceId { get; set; }

        public int WorkOrderTaskId { get; set; }

        public int SupplyId { get; set; }

        public string Supply { get; set; }

        public bool IsTool { get; set; }

        public double Necessary { get; set; }

        public double NecessaryOriginal { get; set; }

        public double? Consumed { get; set; }

        public double Cost { get; set; }

        public double TotalCost { get; set; }

        public int TypeId { get; set; }

        public string Type { get; set; }

        public bool HasInternalOrder { get; set; }

        public bool HasEgress { get; set; }

        public int WarehouseId { get; set; }

        public Guid LocationId { get; set; }

        public bool IsNew { get; set; }
    }
}
