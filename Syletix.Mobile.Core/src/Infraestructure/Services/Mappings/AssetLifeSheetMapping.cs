/*
 * Turns one asset life-sheet task from the service into a row for the life-sheet list.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using System.Threading.Tasks;

namespace Syletix.Mobile.Core.Infraestructure.Services.Mappings
{
    public static class AssetLifeSheetMapping
    {
        public static AssetLifeSheetListItem MapToList(this AssetLifeSheetTaskDto task)
        {
            // The task's Date becomes RealizationDate, which the list item formats for display.
            // There is no null check, so a null task throws when its properties are read.
            return new AssetLifeSheetListItem
            {
                Part = task.Part,
                Task = task.Task,
                RealizationDate = task.Date,
                Cost = task.Cost,
                Number = task.Number,
                Traceable = task.Traceable,
            };
        }
    }
}
