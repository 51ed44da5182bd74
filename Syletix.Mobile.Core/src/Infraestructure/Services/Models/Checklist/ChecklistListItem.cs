using Syletix.Mobile.Core.Infraestructure.Domain;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    public class ChecklistListItem
    {
        public int Id { get; set; }

        public int Number { get; set; }

        public DateTime CreatedDate { get; set; }

        public int Year { get; set; }

        public int Month { get; set; }

        public string Description { get; set; }

        public string Details { get; set; }

        public SynchronizationState SynchronizationState { get; set; }
    }
}
