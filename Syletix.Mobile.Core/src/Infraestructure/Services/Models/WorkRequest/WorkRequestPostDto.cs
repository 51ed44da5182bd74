/*
 * Shapes a work request for sending as JSON, with each property bound to an explicit key by
 * System.Text.Json attributes. Dates go out as DateDto objects. Related records go out as nested
 * post objects for asset, layout, urgency level, project, petitioner, attendant and category,
 * rather than as id and name pairs.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using Syletix.Mobile.Core.Infraestructure.Services.Models.CustomField;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest
{
    public class WorkRequestPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("number")]
        public int Number { get; set; }

        [JsonPropertyName("generatedDate")]
        public DateDto GeneratedDate { get; set; }

        [JsonPropertyName("requiredDate")]
        public DateDto RequiredDate { get; set; }

        [JsonPropertyName("createdDate")]
        public DateDto CreatedDate { get; set; }

        [JsonPropertyName("observations")]
        public string Observations { get; set; }

        /// <summary>
        /// The key is "woId", not the property name. Renaming the property leaves the JSON key
        /// unchanged, but editing the attribute changes it.
        /// </summary>
        [JsonPropertyName("woId")]
        public int? WorkOrderId { get; set; }

        [JsonPropertyName("authorize")]
        public bool? Authorize { get; set; }

        /// <summary>
        /// The key is upper-case "GUID", and its value is carried as a string, not a Guid.
        /// </summary>
        [JsonPropertyName("GUID")]
        public string GUID { get; set; }

        [JsonPropertyName("asset")]
        public AssetPostDto Asset { get; set; }

        [JsonPropertyName("layout")]
        public LayoutPostDto Layout { get; set; }

        [JsonPropertyName("urgencyLevel")]
        public EntityPostDto UrgencyLevel { get; set; }

        [JsonPropertyName("project")]
        public EntityPostDto Project { get; set; }

        [JsonPropertyName("petitioner")]
        public EntityPostDto Petitioner { get; set; }

        [JsonPropertyName("attendant")]
        public EntityPostDto Attendant { get; set; }

        [JsonPropertyName("reading")]
        public double? Reading { get; set; }

        [JsonPropertyName("assetStop")]
        public bool AssetStop { get; set; }

        [JsonPropertyName("category")]
        public CategoryPostDto Category { get; set; }

        [JsonPropertyName("customFields")]
        public IEnumerable<CustomFieldPostDto> CustomFields { get; set; }

        [JsonPropertyName("attachments")]
        public IEnumerable<AttachmentPostDto> Attachments { get; set; }

        [JsonPropertyName("generateWorkOrder")]
        public GenerateWorkOrderDto GenerateWorkOrder { get; set; }

        /// <summary>
        /// SyncState is written as a plain int; no enum mapping is applied here.
        /// </summary>
        [JsonPropertyName("syncState")]
        public int SyncState { get; set; }
    }
}
