/*
 * Flat form of a productivity record as read from JSON: each related item arrives as an id plus a
 * display string, and the informant as id, name and last name. It has the same data members as
 * ProductivityNewListItem apart from DateTo, and adds the detail rows.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew
{
    public class ProductivityNewGetDto
    {	
		[JsonPropertyName("id")]
        public int Id{ get; set; }
		[JsonPropertyName("number")]
        public int Number{ get; set; }
		/// <summary>
		/// ProductivityNewListItem later joins the two name parts as last name, comma, name.
		/// </summary>
		[JsonPropertyName("informantId")]
        public int InformantId{ get; set; }
		[JsonPropertyName("informantName")]
        public string InformantName{ get; set; }
		[JsonPropertyName("informantLastName")]
        public string InformantLastName{ get; set; }
		/// <summary>
		/// Nullable ids here and below allow a record with no stop reason, time code, failure,
		/// movement or work order. In that case the matching text field can also be null.
		/// </summary>
		[JsonPropertyName("stopReasonId")]
        public int? StopReasonId{ get; set; }
		[JsonPropertyName("stopReason")]
        public string StopReason{ get; set; }
		[JsonPropertyName("inactivityTime")]
        public double InactivityTime{ get; set; }
		[JsonPropertyName("timeCodeId")]
        public int? TimeCodeId{ get; set; }
		[JsonPropertyName("timeCode")]
        public string TimeCode{ get; set; }
		[JsonPropertyName("conversionHours")]
        public double? ConversionHours{ get; set; }
		[JsonPropertyName("createdDate")]
        public DateTime CreatedDate{ get; set; }
		[JsonPropertyName("failureId")]
        public int? FailureId{ get; set; }
		[JsonPropertyName("failure")]
        public string Failure{ get; set; }
		[JsonPropertyName("movementId")]
        public int? MovementId{ get; set; }
		[JsonPropertyName("movement")]
        public string Movement{ get; set; }
		[JsonPropertyName("observations")]
        public string Observations{ get; set; }
		[JsonPropertyName("workOrderId")]
        public int? WorkOrderId{ get; set; }
		[JsonPropertyName("workOrderNumber")]
        public int? WorkOrderNumber{ get; set; }
        /// <summary>
        /// Has no initializer, so it remains null when the payload omits details.
        /// </summary>
        [JsonPropertyName("details")]
        public List<ProductivityNewDetailGetDto> Details { get; set; }
    }
}
