/*
 * Pairs a supply with a serial number, taking its label and type from that supply.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using System;
using System.Text.Json.Serialization;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class TraceableDto : EntityDto
    {
        public SupplyDto Supply { get; set; }

        /// <summary>
        /// Supply must be set first. "Drill" with serial "A12" gives "Drill[A12]"; a null or empty
        /// serial gives "Drill".
        /// </summary>
        public string Description { get => Supply.Description + (!string.IsNullOrEmpty(this.Serial)? "[" + this.Serial + "]":""); }

        public ParameterDto Type { get => Supply.Type; }
        public string Serial { get; set; }
    }
}
