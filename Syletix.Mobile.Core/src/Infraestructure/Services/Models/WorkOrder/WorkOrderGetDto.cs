/*
 * A work order as read from the service JSON. Lookups such as layout, state and supplier arrive as
 * a nullable id plus text, and tasks and complementary tasks arrive as nested lists.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        [JsonPropertyName("number")]
        public int Number { get; set; }
        /// <summary>
        /// JSON "date" fills CreatedDate.
        /// </summary>
        [JsonPropertyName("date")]
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// The layout id is a Guid, unlike the integer ids of state and supplier.
        /// </summary>
        [JsonPropertyName("layoutId")]
        public Guid? LayoutId { get; set; }
        [JsonPropertyName("layout")]
        public string Layout { get; set; }
        [JsonPropertyName("startDate")]
        public DateTime? StartDate { get; set; }
        [JsonPropertyName("closeDate")]
        public DateTime? CloseDate { get; set; }
        [JsonPropertyName("endDate")]
        public DateTime? EndDate { get; set; }
        [JsonPropertyName("stateId")]
        public int? StateId { get; set; }
        [JsonPropertyName("state")]
        public string State { get; set; }
        [JsonPropertyName("supplierId")]
        public int? SupplierId { get; set; }
        [JsonPropertyName("supplier")]
        public string Supplier { get; set; }
        [JsonPropertyName("details")]
        public string Details { get; set; }
        /// <summary>
        /// JSON "intern" fills Internal.
        /// </summary>
        [JsonPropertyName("intern")]
        public bool Internal { get; set; }
        [JsonPropertyName("according")]
        public bool? According { get; set; }
        [JsonPropertyName("withAuthorization")]
        public bool WithAuthorization { get; set; }
        /// <summary>
        /// This name is capitalised, unlike the others. With default System.Text.Json options names
        /// match case-sensitively, so the JSON must use "Authorization" exactly.
        /// </summary>
        [JsonPropertyName("Authorization")]
        public bool? Authorization { get; set; }
        /// <summary>
        /// This is null if the JSON has no "tasks" field.
        /// </summary>
        [JsonPropertyName("tasks")]
        public List<WorkOrderTaskGetDto> Tasks { get; set; }
        [JsonPropertyName("complementaryTasks")]
        public List<WorkOrderComplementaryTaskGetDto> ComplementaryTasks { get; set; }
    }
}
