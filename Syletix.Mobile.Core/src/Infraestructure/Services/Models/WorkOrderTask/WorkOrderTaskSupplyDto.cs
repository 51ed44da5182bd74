/*
 * A supply line on a work-order task, kept for list display. The wrapped SupplyDto provides the
 * Id, the description shown as NumberString, and the IsTool test behind NecessaryTooltip.
 * Quantities, costs, warehouse and location sit beside it, along with NecessaryOriginal next to
 * Necessary and flags for internal order, egress and newness.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models.Entity;
using Syletix.Mobile.Core.Localization;
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask
{
    public class WorkOrderTaskSupplyDto : IListItem
    {
        /// <summary>
        /// Reads and writes through Supply, so Supply must be assigned before Id is used, or a
        /// NullReferenceException follows. Setting Id changes the wrapped supply's own id.
        /// </summary>
        public int Id
        {
            get => this.Supply.Id;
            set => this.Supply.Id = value;
        }

        public int ResourceId { get; set; }
        public SupplyDto Supply { get; set; }
        public double? Consumed { get; set; }
        public double Cost { get; set; }
        public double TotalCost { get; set; }
        public double Necessary { get; set; }
        public double NecessaryOriginal { get; set; }
        public bool HasInternalOrder { get; set; }
        public int WarehouseId { get; set; }
        public Guid LocationId { get; set; }
        public bool HasEgress { get; set; }
        public bool IsNew { get; set; }

        #region UI Properties
        /// <summary>
        /// The supply description doubles as the row title, and DeletedMessage reuses it.
        /// </summary>
        public string NumberString
        {
            get => this.Supply.Description;
        }

        public string NeccesaryString
        {
            // For example, Necessary 3 gives "x3".
            get => $"x{this.Necessary}";
        }

        public string ConsumedString
        {
            // A null Consumed interpolates as empty text and gives just "x".
            get => $"x{this.Consumed}";
        }

        public string CostString
        {
            // Always two decimals, so 2.5 becomes "2.50", with the separator taken from the
            // current culture.
            get => this.Cost.ToString("0.00") ?? "";
        }
        public bool Selected { get; set; }
        public bool CanBeSelected
        {
            get => true;
        }
        public bool CurrentlySelected { get; set; }

        public string DeletedMessage
        {
            get => string.Format(AppResources.ItemDeleted, this.NumberString) ?? "";
        }
        public bool CanBeSwiped { get; set; } = true;
        public bool CanBeSwipedLeft { get; set; } = true;
        public bool CanBeSwipedRight { get; set; } = true;

        /// <summary>
        /// Tools label this amount with the Quantity resource; other supplies use Necessary.
        /// </summary>
        public string NecessaryTooltip
        {
            get => this.Supply.IsTool ? AppResources.Quantity : AppResources.Necessary;
        }

        public string ConsumedTooltip
        {
            get => AppResources.Consumed;
        }

        public string CostTooltip
        {
            get => AppResources.Cost;
        }
        #endregion
    }
}
