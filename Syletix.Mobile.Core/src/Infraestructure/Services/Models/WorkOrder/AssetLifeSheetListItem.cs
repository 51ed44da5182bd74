/*
 * One life-sheet row, with text helpers the list binds to for display.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder
{
    public class AssetLifeSheetListItem
    {
        public string Part { get; set; }
        public string Task { get; set; }
        public string Traceable { get; set; }
        /// <summary>
        /// This is false for both null and empty text.
        /// </summary>
        public bool HasTraceable => !string.IsNullOrEmpty(Traceable);
        public string Number { get; set; }
        public DateTime RealizationDate { get; set; }
        /// <summary>
        /// The custom format shows day/month/year followed by 24-hour time. Its slashes and colon
        /// are replaced by the current culture's separators.
        /// </summary>
        public string Date => $"{RealizationDate.ToString("dd/MM/yyyy")} {RealizationDate:HH:mm}";
        public double Cost { get; set; }
        /// <summary>
        /// Two decimal places, so a cost of 12.5 shows as "12.50".
        /// </summary>
        public string CostString => $"{Cost:0.00}";
    }
}
