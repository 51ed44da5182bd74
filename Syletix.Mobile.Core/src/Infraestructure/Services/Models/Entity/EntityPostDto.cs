/*
 * Carries a single integer id under the JSON key id, so other models can reference an entity by
 * its key alone.
 */
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Entity
{
    public class EntityPostDto
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        /// <summary>
        /// Kept because declaring the id constructor removes the implicit parameterless one.
        /// </summary>
        public EntityPostDto() { }
        public EntityPostDto(int id) {
            this.Id = id;
        }

    }
}
