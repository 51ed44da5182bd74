/*
 * A complementary task as read from the service JSON. Task and staff arrive as flat ids and text
 * rather than nested objects.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderComplementaryTaskGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        /// <summary>
        /// This is nullable, so a JSON null or a missing value stays distinct from false.
        /// </summary>
        [JsonPropertyName("realized")]
        public bool? Realized { get; set; }
        [JsonPropertyName("initial")]
        public bool Initial { get; set; }
        /// <summary>
        /// The JSON "description" field is read here.
        /// </summary>
        [JsonPropertyName("description")]
        public string Description { get; set; }
        /// <summary>
        /// The task is split into its id and its text, which is the next property.
        /// </summary>
        [JsonPropertyName("taskId")]
        public int TaskId { get; set; }
        [JsonPropertyName("task")]
        public string Task { get; set; }
        [JsonPropertyName("workOrderId")]
        public int WorkOrderId { get; set; }
        [JsonPropertyName("signatureRequired")]
        public bool SignatureRequired { get; set; }
        [JsonPropertyName("selectStaff")]
        public bool SelectStaff { get; set; }
        /// <summary>
        /// This is null when no staff member is set.
        /// </summary>
        [JsonPropertyName("staffId")]
        public int? StaffId { get; set; }
    }
}
