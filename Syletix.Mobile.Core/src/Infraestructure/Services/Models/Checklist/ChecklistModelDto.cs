using System.Collections.Generic;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist
{
    /// <summary>
    /// What the checklist screen opens with: the checklist, its assets, and the row whose asset
    /// and day are preselected.
    /// </summary>
    public class ChecklistModelDto
    {
        public ChecklistDto Checklist { get; set; }

        public IList<EntityDto> Assets { get; set; }

        public ChecklistDetailDto PreFilter { get; set; }
    }
}
