using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    /// <summary>
    /// A supply used by a checklist row; Consumed stays null until it is entered.
    /// </summary>
    public class ChecklistSupplyDto
    {
        public SupplyDto Supply { get; set; }

        public double? Necessary { get; set; }

        public double? Consumed { get; set; }

        public double? Cost { get; set; }
    }
}
