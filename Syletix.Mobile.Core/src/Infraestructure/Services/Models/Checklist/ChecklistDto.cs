using Syletix.Mobile.Core.Infraestructure.Domain;
using System;
using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    /// <summary>
    /// A monthly checklist with its detail rows (one per asset, part, task and day).
    /// </summary>
    public class ChecklistDto
    {
        public int Id { get; set; }

        public int Number { get; set; }

        public int TemplateId { get; set; }

        public string Description { get; set; }

        public DateTime CreatedDate { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public LayoutDto Layout { get; set; }

        public string Observations { get; set; }

        public IList<ChecklistDetailDto> Details { get; set; }

        public SynchronizationState SynchronizationState { get; set; }

        /// <summary>
        /// Asset key read by the QR scanner, used to open the checklist on that asset's rows.
        /// </summary>
        public string QRKey { get; set; }
    }
}
