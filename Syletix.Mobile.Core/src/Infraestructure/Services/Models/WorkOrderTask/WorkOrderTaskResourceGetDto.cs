/*
 * Describes one resource row attached to a task as returned by the service. The same shape carries
 * staff (name, hour cost, assigned and execution dates), specialties and consumable items (amount,
 * consumed, necessary, cost, warehouse), and the fields that do not apply come back null.
 * `WorkOrderTaskGetDto.Resources` holds a list of these.
 */
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskResourceGetDto
    {
        /// <summary>
        /// `Id` is nullable while `WorkOrderTaskId` is not, so a row can exist in the payload
        /// without its own id.
        /// </summary>
        [JsonPropertyName("id")]
        public int? Id { get; set; }

        [JsonPropertyName("resource")]
        public int Resource { get; set; }

        [JsonPropertyName("workOrderTaskId")]
        public int WorkOrderTaskId { get; set; }
        
        [JsonPropertyName("specialtyId")]
        public int? SpecialtyId { get; set; }

        [JsonPropertyName("entityId")]
        public int? EntityId { get; set; }

        [JsonPropertyName("entity")]
        public string Entity { get; set; }

        [JsonPropertyName("isTool")]
        public bool? IsTool { get; set; }

        [JsonPropertyName("staffName")]
        public string StaffName { get; set; }

        [JsonPropertyName("staffLastname")]
        public string StaffLastname { get; set; }

        [JsonPropertyName("amount")]
        public double? Amount { get; set; }

        /// <summary>
        /// The server key `predictedTime` binds to `ExpectedTime`; only the attribute string needs
        /// to match the payload.
        /// </summary>
        [JsonPropertyName("predictedTime")]
        public double? ExpectedTime { get; set; }

        [JsonPropertyName("insumedTime")]
        public double? InsumedTime { get; set; }

        [JsonPropertyName("hourCost")]
        public double? HourCost { get; set; }

        [JsonPropertyName("assignedDate")]
        public DateTime? AssignedDate { get; set; }

        [JsonPropertyName("executionDate")]
        public DateTime? ExecutionDate { get; set; }

        [JsonPropertyName("consumed")]
        public double? Consumed { get; set; }

        [JsonPropertyName("cost")]
        public double? Cost { get; set; }

        [JsonPropertyName("necessary")]
        public double? Necessary { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("typeId")]
        public int? TypeId { get; set; }

        [JsonPropertyName("hasInternalOrder")]
        public bool? HasInternalOrder { get; set; }

        [JsonPropertyName("hasEgress")]
        public bool? HasEgress { get; set; }

        /// <summary>
        /// Warehouse and location ids are non-nullable, so rows that are not stock items still
        /// carry default values here, and a JSON null for either would throw.
        /// </summary>
        [JsonPropertyName("warehouseId")]
        public int WarehouseId { get; set; }

        [JsonPropertyName("locationId")]
        public Guid LocationId { get; set; }
    }
}
