/*
 * Defines the payload the app sends to create or update a work-order task. Related records are
 * nested as `EntityPostDto`, `AssetPostDto` or `LayoutPostDto` objects instead of the flat id and
 * label pairs of the read model. Dates travel as `DateDto` rather than `DateTime`. Staff,
 * specialties, supplies, time history and attachments go as sequences, and `SyncState` travels
 * with the task.
 */
using System;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ActivityToDate;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        
        /// <summary>
        /// The key is `Guid` with a capital letter, unlike the camel-case keys around it.
        /// </summary>
        [JsonPropertyName("Guid")]
        public Guid Guid { get; set; }
        
        /// <summary>
        /// Dates are `DateDto` objects, so their JSON shape is decided by that type, not by the
        /// default `DateTime` converter.
        /// </summary>
        [JsonPropertyName("expectedDate")]
        public DateDto ExpectedDate { get; set; }

        [JsonPropertyName("plannedDate")]
        public DateDto PlannedDate { get; set; }

        [JsonPropertyName("realizationDate")]
        public DateDto RealizationDate { get; set; }

        /// <summary>
        /// The type id goes out under `taskTypeId`, while the read model receives it as `taskType`.
        /// </summary>
        [JsonPropertyName("taskTypeId")]
        public int TaskTypeId { get; set; }
        
        [JsonPropertyName("insumedTime")]
        public double? InsumedTime { get; set; }
        
        [JsonPropertyName("expectedTime")]
        public double? ExpectedTime { get; set; }
        
        [JsonPropertyName("failure")]
        public EntityPostDto Failure { get; set; }
        
        /// <summary>
        /// Collections are typed `IEnumerable`, so the serializer enumerates them when writing; a
        /// deferred query assigned here runs at that moment.
        /// </summary>
        [JsonPropertyName("answers")]
        public IEnumerable<EntityPostDto> Answers { get; set; }

        [JsonPropertyName("area")]
        public EntityPostDto Area { get; set; }

        /// <summary>
        /// The shift is sent under `shift`, whereas the read model receives it as `turnId`/`turn`.
        /// </summary>
        [JsonPropertyName("shift")]
        public EntityPostDto Shift { get; set; }
        
        [JsonPropertyName("project")]
        public EntityPostDto Project { get; set; }
        
        [JsonPropertyName("laborCost")]
        public double? LaborCost { get; set; }

        [JsonPropertyName("supplyCost")]
        public double? SupplyCost { get; set; }

        [JsonPropertyName("pending")]
        public int Pending { get; set; }

        [JsonPropertyName("canceled")]
        public bool Canceled { get; set; }

        [JsonPropertyName("measurementValue")]
        public double? MeasurementValue { get; set; }

        [JsonPropertyName("details")]
        public string Details { get; set; }

        [JsonPropertyName("assetStop")]
        public bool AssetStop { get; set; }

        [JsonPropertyName("latitude")]
        public decimal? Latitude { get; set; }

        [JsonPropertyName("longitude")]
        public decimal? Longitude { get; set; }

        [JsonPropertyName("layout")]
        public LayoutPostDto Layout { get; set; }

        /// <summary>
        /// `UpdateLocation` and `UpdateLayout` are sent as separate booleans next to the
        /// coordinates and layout they refer to.
        /// </summary>
        [JsonPropertyName("updateLocation")]
        public bool UpdateLocation { get; set; }

        [JsonPropertyName("updateLayout")]
        public bool UpdateLayout { get; set; }

        
        [JsonPropertyName("activityToDate")]
        public ActivityToDatePostDto ActivityToDate { get; set; }

        [JsonPropertyName("workRequest")]
        public EntityPostDto WorkRequest { get; set; }

        [JsonPropertyName("asset")]
        public AssetPostDto Asset { get; set; }

        [JsonPropertyName("part")]
        public EntityPostDto Part { get; set; }

        [JsonPropertyName("task")]
        public EntityPostDto Task { get; set; }
        
        [JsonPropertyName("traceable")]
        public EntityPostDto Traceable { get; set; }
        
        [JsonPropertyName("specialties")]
        public IEnumerable<WorkOrderTaskSpecialtyPostDto> Specialties { get; set; }
        
        [JsonPropertyName("staffs")]
        public IEnumerable<WorkOrderTaskStaffPostDto> Staffs { get; set; }
        
        [JsonPropertyName("supplies")]
        public IEnumerable<WorkOrderTaskSupplyPostDto> Supplies { get; set; }
        
        [JsonPropertyName("timeHistory")]
        public IEnumerable<WorkOrderTaskTimeHistoryPostDto> TimeHistory { get; set; }
        
        [JsonPropertyName("attachments")]
        public IEnumerable<AttachmentPostDto> Attachments { get; set; }
        
        /// <summary>
        /// `SyncState` is a plain integer whose meaning is defined outside this model.
        /// </summary>
        [JsonPropertyName("syncState")]
        public int SyncState { get; set; }
    }
}
