using SQLite;
using SyleBex.Model;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Domain
{
    public class Voucher : IEntity
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int Number { get; set; }

        public DateTime CreatedDate { get; set; }

        public string Responsible { get; set; }

        public string VoucherType { get; set; }

        public string VoucherTypeId { get; set; }

        public string AuthorizationType { get; set; }

        public double TotalCost { get; set; }

        public string CurrencySymbol { get; set; }

        public string Observations { get; set; }

        public bool? Authorization { get; set; }

        public string AuthorizeObservations { get; set; }

        public SynchronizationState State { get; set; }
    }
}
