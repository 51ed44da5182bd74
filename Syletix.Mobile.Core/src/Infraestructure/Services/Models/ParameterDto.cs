/*
 * Parameter entity with a type, five free string slots, a deletion date and a default flag, built
 * on EntityDto's Id and Description.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class ParameterDto : EntityDto
    {
        public ParameterTypeDto Type {  get; set; }

        public string Parameter1 { get; set; }

        public string Parameter2 { get; set; }

        public string Parameter3 { get; set; }

        public string Parameter4 { get; set; }

        public string Parameter5 { get; set; }

        public DateTime? DeletedDate { get; set; }

        public bool IsDefault { get; set; }

        public ParameterDto()
        {

        }

        /// <summary>
        /// Copies only Id and Description from the given entity; other fields keep their defaults,
        /// and a null argument throws.
        /// </summary>
        public ParameterDto(EntityDto entityDto)
        {
            Id = entityDto.Id;
            Description = entityDto.Description;
        }
    }
}
