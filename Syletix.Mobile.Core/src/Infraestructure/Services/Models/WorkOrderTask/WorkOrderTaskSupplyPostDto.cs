/*
 * Outgoing form of a task's supply line. The supply is carried as a SupplyPostDto, and the list
 * item's UI members, ResourceId, TotalCost, NecessaryOriginal and its internal-order, egress and
 * new flags are dropped.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskSupplyPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("supply")]
        public SupplyPostDto Supply { get; set; }

        [JsonPropertyName("consumed")]
        public double? Consumed { get; set; }

        [JsonPropertyName("cost")]
        public double Cost { get; set; }

        [JsonPropertyName("necessary")]
        public double Necessary { get; set; }

        [JsonPropertyName("warehouseId")]
        public int WarehouseId { get; set; }

        [JsonPropertyName("locationId")]
        public Guid LocationId { get; set; }
    }
}
