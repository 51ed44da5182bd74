/*
 * Defines the read model for one work-order task as it comes back from the service, with
 * `System.Text.Json` filling each property from the JSON key named in its attribute. Most related
 * records arrive twice, once as a nullable id and once as a display string, so the task can be
 * shown without further lookups. Nested lists carry the answers, resources, time history and
 * attachments. Non-nullable value properties such as `TaskType`, `AssetId`, `Pending` and `Order`
 * keep their default when the key is absent. A JSON null for one of them makes deserialization
 * throw instead of yielding a default.
 */
using System;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    /// <summary>
    /// Flat task record: ids and labels sit side by side here, while `WorkOrderTaskPostDto` nests
    /// the same data as entity objects.
    /// </summary>
    public class WorkOrderTaskGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("workOrderId")]
        public int WorkOrderId { get; set; }

        /// <summary>
        /// The three dates are nullable, so a task with no expected, planned or realization date
        /// deserializes to null rather than `DateTime.MinValue`.
        /// </summary>
        [JsonPropertyName("expectedDate")]
        public DateTime? ExpectedDate { get; set; }

        [JsonPropertyName("plannedDate")]
        public DateTime? PlannedDate { get; set; }

        [JsonPropertyName("realizationDate")]
        public DateTime? RealizationDate { get; set; }

        [JsonPropertyName("taskType")]
        public int TaskType { get; set; }

        [JsonPropertyName("expectedTime")]
        public double? ExpectedTime { get; set; }

        /// <summary>
        /// The JSON key is `consumedTime` while the property is `InsumedTime`; the outgoing post
        /// model sends the same value under the key `insumedTime`.
        /// </summary>
        [JsonPropertyName("consumedTime")]
        public double? InsumedTime { get; set; }

        [JsonPropertyName("failureId")]
        public int? FailureId{ get; set; }

        [JsonPropertyName("failure")]
        public string Failure{ get; set; }

        [JsonPropertyName("answerId")]
        public int? AnswerId { get; set; }

        /// <summary>
        /// `AnswerId`/`Answer` hold one answer, while `Answers` below holds a list;
        /// `AllowSingleAnswer` at the end of the class is carried alongside them.
        /// </summary>
        [JsonPropertyName("answer")]
        public string Answer { get; set; }
        
        [JsonPropertyName("answers")]
        public List<WorkOrderTaskAnswerGetDto> Answers { get; set; }

        [JsonPropertyName("areaId")]
        public int? AreaId { get; set; }

        [JsonPropertyName("area")]
        public string Area { get; set; }

        /// <summary>
        /// The server keys `turnId` and `turn` land in `ShiftId` and `Shift`; renaming the
        /// properties is harmless, but changing the attribute strings breaks the mapping.
        /// </summary>
        [JsonPropertyName("turnId")]
        public int? ShiftId { get; set; }

        [JsonPropertyName("turn")]
        public string Shift { get; set; }
        
        [JsonPropertyName("projectId")]
        public int? ProjectId { get; set; }
        
        [JsonPropertyName("project")]
        public string Project { get; set; }
        
        [JsonPropertyName("laborCost")]
        public double? LaborCost { get; set; }

        [JsonPropertyName("supplyCost")]
        public double? SupplyCost { get; set; }

        /// <summary>
        /// `Pending` is an integer, not a flag, so callers compare its value rather than test
        /// truthiness.
        /// </summary>
        [JsonPropertyName("pending")]
        public int Pending { get; set; }

        [JsonPropertyName("canceled")]
        public bool Canceled { get; set; }

        [JsonPropertyName("measurementValue")]
        public double? MeasurementValue { get; set; }

        [JsonPropertyName("details")]
        public string Details { get; set; }

        [JsonPropertyName("preventiveId")]
        public int? PreventiveId { get; set; }

        [JsonPropertyName("preventive")]
        public string Preventive { get; set; }

        
        [JsonPropertyName("activityToDateId")]
        public int? ActivityToDateId { get; set; }

        [JsonPropertyName("activityToDateNumber")]
        public int? ActivityToDateNumber { get; set; }

        [JsonPropertyName("activityToDateDetails")]
        public string ActivityToDateDetails { get; set; }

        [JsonPropertyName("activityToDateRequiredDate")]
        public DateTime? ActivityToDateRequiredDate { get; set; }
        
        [JsonPropertyName("workRequestId")]
        public int? WorkRequestId { get; set; }

        [JsonPropertyName("workRequestNumber")]
        public int? WorkRequestNumber { get; set; }

        [JsonPropertyName("workRequestGeneratedDate")]
        public DateTime? WorkRequestGeneratedDate { get; set; }

        [JsonPropertyName("eventId")]
        public int? EventId { get; set; }

        [JsonPropertyName("event")]
        public string Event { get; set; }

        [JsonPropertyName("tpmId")]
        public int? TPMId { get; set; }

        [JsonPropertyName("tpm")]
        public string TPM { get; set; }

        [JsonPropertyName("assetId")]
        public int AssetId { get; set; }

        [JsonPropertyName("assetKey")]
        public string AssetKey { get; set; }

        [JsonPropertyName("asset")]
        public string Asset { get; set; }

        [JsonPropertyName("assetType")]
        public string AssetType { get; set; }
        
        /// <summary>
        /// Unlike the other foreign keys, the layout id is a non-nullable `Guid`, so a missing key
        /// leaves the default value and a JSON null throws during deserialization.
        /// </summary>
        [JsonPropertyName("assetLayoutId")]
        public Guid AssetLayoutId { get; set; }

        [JsonPropertyName("assetLayout")]
        public string AssetLayout { get; set; }

        [JsonPropertyName("partId")]
        public int? PartId { get; set; }

        [JsonPropertyName("partKey")]
        public string PartKey { get; set; }

        [JsonPropertyName("part")]
        public string Part { get; set; }

        [JsonPropertyName("taskId")]
        public int? TaskId { get; set; }

        [JsonPropertyName("taskKey")]
        public string TaskKey { get; set; }

        [JsonPropertyName("task")]
        public string Task { get; set; }

        /// <summary>
        /// Lower, medium and upper values are independent nullable doubles; nothing here enforces
        /// an ordering between them.
        /// </summary>
        [JsonPropertyName("lowerValue")]
        public double? LowerValue { get; set; }

        [JsonPropertyName("mediumValue")]
        public double? MediumValue { get; set; }

        [JsonPropertyName("upperValue")]
        public double? UpperValue { get; set; }

        /// <summary>
        /// `Order` is a `long`, the only 64-bit integer in the model, so sorting or copying it into
        /// an `int` can truncate.
        /// </summary>
        [JsonPropertyName("order")]
        public long Order { get; set; }

        [JsonPropertyName("motherTaskId")]
        public int? MotherTaskId { get; set; }

        [JsonPropertyName("motherTaskKey")]
        public string MotherTaskKey { get; set; }

        [JsonPropertyName("motherTask")]
        public string MotherTask { get; set; }

        [JsonPropertyName("measurementUnitId")]
        public int? MeasurementUnitId { get; set; }

        [JsonPropertyName("measurementUnit")]
        public string MeasurementUnit { get; set; }

        [JsonPropertyName("workRequestDetails")]
        public string WorkRequestDetails { get; set; }

        [JsonPropertyName("petitionerName")]
        public string PetitionerName { get; set; }

        [JsonPropertyName("petitionerLastName")]
        public string PetitionerLastName { get; set; }

        [JsonPropertyName("according")]
        public bool? According { get; set; }

        /// <summary>
        /// The key keeps the spelling `isPreviusTask`; the attribute must match the server's
        /// spelling exactly for the value to bind.
        /// </summary>
        [JsonPropertyName("isPreviusTask")]
        public bool? IsPreviusTask { get; set; }

        [JsonPropertyName("instructive")]
        public string Instructive { get; set; }
        
        [JsonPropertyName("traceableId")]
        public int? TraceableId { get; set; }
        
        [JsonPropertyName("traceable")]
        public string Traceable { get; set; }
        
        /// <summary>
        /// Each resource entry is a `WorkOrderTaskResourceGetDto`, which mixes staff, specialty and
        /// supply rows in one list.
        /// </summary>
        [JsonPropertyName("resources")]
        public List<WorkOrderTaskResourceGetDto> Resources { get; set; }
        
        [JsonPropertyName("timeHistory")]
        public List<WorkOrderTaskTimeHistoryGetDto> TimeHistory { get; set; }
        
        [JsonPropertyName("referentialCost")]
        public double? ReferentialCost { get; set; }
        
        [JsonPropertyName("assetStop")]
        public bool AssetStop { get; set; }
        
        [JsonPropertyName("latitude")]
        public decimal? Latitude { get; set; }
        
        [JsonPropertyName("longitude")]
        public decimal? Longitude { get; set; }
        
        [JsonPropertyName("withAuthorization")]
        public bool WithAuthorization { get; set; }
        
        /// <summary>
        /// This key starts with a capital `A`; with default `System.Text.Json` options the match is
        /// case-sensitive, so a lowercase `authorization` in the payload would leave this null.
        /// </summary>
        [JsonPropertyName("Authorization")]
        public bool? Authorization { get; set; }
        
        [JsonPropertyName("allowSingleAnswer")]
        public bool AllowSingleAnswer { get; set; }
        
        [JsonPropertyName("attachments")]
        public List<AttachmentGetDto> Attachments { get; set; }
    }
}
