/*
 * Carries one specialty assignment in a task post: the specialty entity, how many are needed and
 * the expected time.
 */
using System.Text.Json.Serialization;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskSpecialtyPostDto
    {
        [JsonPropertyName("specialty")]
        public EntityPostDto Specialty { get; set; }
        
        [JsonPropertyName("amount")]
        public int Amount { get; set; }
        
        /// <summary>
        /// Unlike the task-level `ExpectedTime`, this one is non-nullable, so an unset value is
        /// sent as 0.
        /// </summary>
        [JsonPropertyName("expectedTime")]
        public double ExpectedTime { get; set; }
    }
}
