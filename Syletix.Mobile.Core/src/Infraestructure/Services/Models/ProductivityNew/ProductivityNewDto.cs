/*
 * Nested form of a productivity record, holding the informant, stop reason, time code, failure,
 * movement and work order as whole objects. ProductivityNewGetDto carries these as flat id and
 * text pairs instead. DateTo is nullable, while CreatedDate is not.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew
{
    public class ProductivityNewDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        [JsonPropertyName("number")]
        public int Number { get; set; }
        [JsonPropertyName("informant")]
        public StaffDto Informant { get; set; }
        [JsonPropertyName("stopReason")]
        public ParameterDto StopReason { get; set; }
        [JsonPropertyName("inactivityTime")]
        public double InactivityTime { get; set; }
        [JsonPropertyName("timeCode")]
        public ParameterDto TimeCode { get; set; }
        /// <summary>
        /// Binds to the JSON key date, whereas ProductivityNewGetDto reads the same value from
        /// createdDate.
        /// </summary>
        [JsonPropertyName("date")]
        public DateTime CreatedDate { get; set; }
        [JsonPropertyName("failure")]
        public ParameterDto Failure { get; set; }
        [JsonPropertyName("movement")]
        public ParameterDto Movement { get; set; }
        [JsonPropertyName("observations")]
        public string Observations { get; set; }
        [JsonPropertyName("dateTo")]
        public DateTime? DateTo { get; set; }
        [JsonPropertyName("workOrder")]
        public WorkOrderDto WorkOrder { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add assets without a null check. The list stays
        /// empty when a payload has no assets key.
        /// </summary>
        [JsonPropertyName("assets")]
        public List<AssetDto> Assets { get; set; } = new List<AssetDto>();

    }
}
