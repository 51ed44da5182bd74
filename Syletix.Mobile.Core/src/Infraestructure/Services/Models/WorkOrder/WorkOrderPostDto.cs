/*
 * The body sent to the service when a work order is saved. It contains dates, details, the task
 * lists and a sync state.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class WorkOrderPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }
        /// <summary>
        /// The dates are sent as DateDto objects rather than raw DateTime values.
        /// </summary>
        [JsonPropertyName("startDate")]
        public DateDto StartDate { get; set; }
        [JsonPropertyName("endDate")]
        public DateDto EndDate { get; set; }
        [JsonPropertyName("details")]
        public string Details { get; set; }
        /// <summary>
        /// Typed as IEnumerable, so a lazy query is enumerated only when the serializer writes it.
        /// </summary>
        [JsonPropertyName("tasks")]
        public IEnumerable<WorkOrderTaskPostDto> Tasks { get; set; }
        [JsonPropertyName("complementaryTasks")]
        public IEnumerable<WorkOrderComplementaryTaskPostDto> ComplementaryTasks { get; set; }
        /// <summary>
        /// This is nullable, so it can be sent as JSON null when no value is set.
        /// </summary>
        [JsonPropertyName("according")]
        public bool? According { get; set; }
        /// <summary>
        /// The sync state is sent as an int under the name "syncState".
        /// </summary>
        [JsonPropertyName("syncState")]
        public int SyncState { get; set; }
    }
}
