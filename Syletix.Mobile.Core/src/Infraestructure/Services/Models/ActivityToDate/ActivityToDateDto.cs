/*
 * Holds one activity's display data: its id, number, details, required date and urgency level.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.ActivityToDate
{
    public class ActivityToDateDto
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public string Details { get; set; }
        public DateTime RequiredDate { get; set; }
        /// <summary>
        /// Urgency is a ParameterDto, an id paired with its description.
        /// </summary>
        public ParameterDto UrgencyLevel { get; set; }
    }
}
