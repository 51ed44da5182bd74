/*
 * Receives a voucher summary from JSON: id, number, creation date, responsible party,
 * authorization and voucher type text, total cost with a currency symbol, and details. Six of its
 * fields share names and types with the settable properties of VoucherListItem.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.User;
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class VoucherGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        
        [JsonPropertyName("number")]
        public int Number { get; set; }
        
        [JsonPropertyName("createdDate")]
        public DateTime CreatedDate { get; set; }
        
        [JsonPropertyName("responsible")]
        public string Responsible { get; set; }
        
        [JsonPropertyName("authorizationType")]
        public string AuthorizationType { get; set; }
        
        [JsonPropertyName("voucherType")]
        public string VoucherType { get; set; }
        
        [JsonPropertyName("voucherTypeId")]
        public string VoucherTypeId { get; set; }
        
        /// <summary>
        /// TotalCost is a double, so the cost is held as binary floating point rather than decimal.
        /// </summary>
        [JsonPropertyName("totalCost")]
        public double TotalCost { get; set; }
        
        [JsonPropertyName("currencySymbol")]
        public string CurrencySymbol { get; set; }
        
        [JsonPropertyName("details")]
        public string Details { get; set; }
    }
}
