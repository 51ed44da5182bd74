/*
 * A voucher with its number, responsible and cost center as text, a ParameterDto type, a creation
 * date, and a total cost with its currency symbol. Authorization is a nullable bool, so it can be
 * true, false or unset, independent of the AuthorizationType text.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher
{
    public class VoucherDto
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public string Responsible { get; set; }
        public string CostCenter { get; set; }
        public ParameterDto Type { get; set; }
        public DateTime CreatedDate { get; set; }
        public string AuthorizationType { get; set; }
        public bool? Authorization { get; set; }
        public string AuthorizeObservations { get; set; }

        public double TotalCost { get; set; }
        public string CurrencySymbol { get; set; }
        public string Details { get; set; }

    }
}
