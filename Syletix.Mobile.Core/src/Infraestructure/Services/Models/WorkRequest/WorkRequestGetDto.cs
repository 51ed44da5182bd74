/*
 * Receives a work request read from JSON, with each property bound to a camelCase key through
 * System.Text.Json attributes. Related records arrive flattened as ids paired with display
 * strings, such as AssetId with Asset, ProjectId with Project, and the attendant and staff ids
 * with their names. Custom fields, attachments and solution comments come as nested sequences.
 * There is no logic beyond the mapping.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest
{
    public class WorkRequestGetDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("number")]
        public int Number { get; set; }

        /// <summary>
        /// GenerationDate and CreatedDate are non-nullable, so a missing key leaves
        /// DateTime.MinValue, and a JSON null for them fails deserialization. RequiredDate and
        /// DeletedDate simply stay null.
        /// </summary>
        [JsonPropertyName("generationDate")]
        public DateTime GenerationDate { get; set; }

        [JsonPropertyName("requiredDate")]
        public DateTime? RequiredDate { get; set; }

        [JsonPropertyName("createdDate")]
        public DateTime CreatedDate { get; set; }

        [JsonPropertyName("deletedDate")]
        public DateTime? DeletedDate { get; set; }

        /// <summary>
        /// AssetId, UserId and StaffId are non-nullable ints, so an absent key reads as 0.
        /// WorkOrderId, ProjectId, ReadingId, UrgencyLevelId and AttendantId are nullable and stay
        /// null instead.
        /// </summary>
        [JsonPropertyName("assetId")]
        public int AssetId { get; set; }

        [JsonPropertyName("asset")]
        public string Asset { get; set; }

        [JsonPropertyName("assetRecordReadings")]
        public bool AssetRecordReadings { get; set; }

        [JsonPropertyName("observations")]
        public string Observations { get; set; }

        [JsonPropertyName("workOrderId")]
        public int? WorkOrderId { get; set; }

        /// <summary>
        /// LayoutId and CategoryId are Guids, read from JSON strings in Guid format, unlike the
        /// integer ids.
        /// </summary>
        [JsonPropertyName("layoutId")]
        public Guid? LayoutId { get; set; }

        [JsonPropertyName("userId")]
        public int UserId { get; set; }

        /// <summary>
        /// Authorize and CanCreateWorkOrder are nullable, so an absent key stays null rather than
        /// false. CanAuthorize, AssetStop and IsDeleted default to false.
        /// </summary>
        [JsonPropertyName("authorize")]
        public bool? Authorize { get; set; }

        [JsonPropertyName("projectId")]
        public int? ProjectId { get; set; }

        [JsonPropertyName("project")]
        public string Project { get; set; }

        [JsonPropertyName("isDeleted")]
        public bool IsDeleted { get; set; }

        [JsonPropertyName("readingId")]
        public int? ReadingId { get; set; }

        [JsonPropertyName("reading")]
        public double? Reading { get; set; }

        [JsonPropertyName("urgencyLevelId")]
        public int? UrgencyLevelId { get; set; }

        [JsonPropertyName("urgencyLevel")]
        public string UrgencyLevel { get; set; }

        [JsonPropertyName("parameter1Urgency")]
        public string Parameter1Urgency { get; set; }

        [JsonPropertyName("parameter3Urgency")]
        public string Parameter3Urgency { get; set; }

        [JsonPropertyName("attendantId")]
        public int? AttendantId { get; set; }

        [JsonPropertyName("attendantName")]
        public string AttendantName { get; set; }

        [JsonPropertyName("attendantLastName")]
        public string AttendantLastName { get; set; }

        [JsonPropertyName("staffId")]
        public int StaffId { get; set; }

        [JsonPropertyName("staffLastname")]
        public string StaffLastname { get; set; }

        [JsonPropertyName("staffName")]
        public string StaffName { get; set; }

        [JsonPropertyName("categoryId")]
        public Guid? CategoryId { get; set; }

        [JsonPropertyName("associatedVoucherType")]
        public string AssociatedVoucherType { get; set; }

        [JsonPropertyName("canCreateWorkOrder")]
        public bool? CanCreateWorkOrder { get; set; }

        [JsonPropertyName("canAuthorize")]
        public bool CanAuthorize { get; set; }

        /// <summary>
        /// These sequences stay null when their key is absent, so readers must handle null as well
        /// as empty.
        /// </summary>
        [JsonPropertyName("commentsSolution")]
        public IEnumerable<string> CommentsSolution { get; set; }

        [JsonPropertyName("assetStop")]
        public bool AssetStop { get; set; }

        [JsonPropertyName("customFields")]
        public IEnumerable<CustomFieldGetDto> CustomFields { get; set; }

        [JsonPropertyName("attachments")]
        public IEnumerable<AttachmentGetDto> Attachments { get; set; }
    }
}
