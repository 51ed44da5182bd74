/*
 * Body sent to the service when an activity is updated. It carries only the activity id and the
 * chosen urgency level.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.ActivityToDate
{
    public class ActivityToDatePostDto
    {
        /// <summary>
        /// The JSON names "id" and "urgencyLevel" are fixed by these attributes, whatever
        /// serializer naming policy is in use.
        /// </summary>
        [JsonPropertyName("id")]
        public int Id { get; set; }
        [JsonPropertyName("urgencyLevel")]
        public EntityPostDto UrgencyLevel { get; set; }
    }
}
