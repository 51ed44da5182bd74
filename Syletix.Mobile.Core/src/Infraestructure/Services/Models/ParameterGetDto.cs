/*
 * JSON shape of a parameter as received, extending EntityGetDto with a type id, five parameter
 * strings, a deletion date and a default flag.
 */
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class ParameterGetDto : EntityGetDto
    {
        /// <summary>
        /// The type arrives only as a string id here, whereas ParameterDto holds a full
        /// ParameterTypeDto.
        /// </summary>
        [JsonPropertyName("typeId")]
        public string TypeId { get; set; }

        [JsonPropertyName("parameter1")]
        public string Parameter1 { get; set; }

        [JsonPropertyName("parameter2")]
        public string Parameter2 { get; set; }

        [JsonPropertyName("parameter3")]
        public string Parameter3 { get; set; }

        [JsonPropertyName("parameter4")]
        public string Parameter4 { get; set; }

        [JsonPropertyName("parameter5")]
        public string Parameter5 { get; set; }

        [JsonPropertyName("deletedDate")]
        public DateTime? DeletedDate { get; set; }

        [JsonPropertyName("isDefault")]
        public bool IsDefault { get; set; }
    }
}
