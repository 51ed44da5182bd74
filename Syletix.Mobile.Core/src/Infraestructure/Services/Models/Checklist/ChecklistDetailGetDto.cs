using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    /// <summary>
    /// Checklist row as the server sends it, with the asset, part and task as flat id/text pairs
    /// and the answers already given as id/description pairs.
    /// </summary>
    public class ChecklistDetailGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("checklistId")]
        public int ChecklistId { get; set; }

        [JsonPropertyName("assetId")]
        public int AssetId { get; set; }

        [JsonPropertyName("asset")]
        public string Asset { get; set; }

        [JsonPropertyName("assetKey")]
        public string AssetKey { get; set; }

        [JsonPropertyName("partId")]
        public int PartId { get; set; }

        [JsonPropertyName("part")]
        public string Part { get; set; }

        [JsonPropertyName("taskId")]
        public int TaskId { get; set; }

        [JsonPropertyName("task")]
        public string Task { get; set; }

        [JsonPropertyName("admitsSupplies")]
        public bool AdmitsSupplies { get; set; }

        [JsonPropertyName("allowSingleAnswer")]
        public bool AllowSingleAnswer { get; set; }

        [JsonPropertyName("motherTaskId")]
        public int? MotherTaskId { get; set; }

        [JsonPropertyName("taskDetails")]
        public string TaskDetails { get; set; }

        [JsonPropertyName("measurementUnitId")]
        public int? MeasurementUnitId { get; set; }

        [JsonPropertyName("measurementUnit")]
        public string MeasurementUnit { get; set; }

        [JsonPropertyName("lowerBound")]
        public double? LowerBound { get; set; }

        [JsonPropertyName("mediumBound")]
        public double? MediumBound { get; set; }

        [JsonPropertyName("upperBound")]
        public double? UpperBound { get; set; }

        [JsonPropertyName("order")]
        public int Order { get; set; }

        [JsonPropertyName("day")]
        public int Day { get; set; }

        [JsonPropertyName("measurementValue")]
        public double? MeasurementValue { get; set; }

        [JsonPropertyName("realized")]
        public bool? Realized { get; set; }

        [JsonPropertyName("workOrderId")]
        public int? WorkOrderId { get; set; }

        [JsonPropertyName("details")]
        public string Details { get; set; }

        [JsonPropertyName("answers")]
        public List<EntityGetDto> Answers { get; set; }
    }
}
