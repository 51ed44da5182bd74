/*
 * Result record that can nest: each instance holds two optional lists of child results of the same
 * type, so results form a tree.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class MessageResultDto
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("newId")]
        public int NewId { get; set; }

        [JsonPropertyName("newGuid")]
        public string NewGuid { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }

        /// <summary>
        /// Defaults to true, so a JSON body that omits success or childSuccess reads as successful.
        /// </summary>
        [JsonPropertyName("success")]
        public bool Success { get; set; } = true;

        [JsonPropertyName("childSuccess")]
        public bool ChildSuccess { get; set; } = true;

        /// <summary>
        /// Either child list stays null when its key is absent.
        /// </summary>
        [JsonPropertyName("children1")]
        public List<MessageResultDto> Children1 { get; set; }

        [JsonPropertyName("children2")]
        public List<MessageResultDto> Children2 { get; set; }
    }
}
