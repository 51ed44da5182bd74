/*
 * List row for a productivity record, holding its informant, reasons, codes and work order as flat
 * members and deriving display text from them. State and StateColor apply the same test on
 * SynchronizationState, so the letter and the color always change together. The UI region adds
 * formatted strings plus selection and swipe flags; CanBeSelected is fixed at true and the three
 * swipe flags start at true.
 */
using System;
using System.Drawing;
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Localization;
using SyleBex.Support;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew
{
    public class ProductivityNewListItem : IListItem
    {
        public int Id { get; set; }
        public int Number { get; set; }
        public int InformantId { get; set; }
        public string InformantName { get; set; }
        public string InformantLastName { get; set; }
        /// <summary>
        /// Recomputed on each read as last name, comma, space, name; for example, last name L and
        /// name N give "L, N". Null parts concatenate as empty text.
        /// </summary>
        public string Informant { get => this.InformantLastName + ", " + this.InformantName; }
        public int? StopReasonId { get; set; }
        public string StopReason { get; set; }
        public double InactivityTime { get; set; }
        public int? TimeCodeId { get; set; }
        public string TimeCode { get; set; }
        public double? ConversionHours { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Formatted through the ToShortRelativeFormat extension each time it is read, so it is
        /// never cached.
        /// </summary>
        public string Date { get => this.CreatedDate.ToShortRelativeFormat(); }
        public int? FailureId { get; set; }
        public string Failure { get; set; }
        public int? MovementId { get; set; }
        public string Movement { get; set; }
        public string Observations { get; set; }
        public DateTime? DateTo { get; set; }
        public int? WorkOrderId { get; set; }
        public int? WorkOrderNumber { get; set; }
        public string State
        {
            get {
                string ret = "N";
                // Only the Synchronized state yields "S"; every other state yields "N".
                if (SynchronizationState.Equals(SynchronizationState.Synchronized)) {
                    ret = "S";
                }
                return ret;
            }
        }
        public Color StateColor
        {
            get {
                // Red-toned 241,99,100 by default, switched to green-toned 103,191,116 under the
                // same Synchronized test as State.
                Color ret = Color.FromArgb(241, 99, 100);
                if (SynchronizationState.Equals(SynchronizationState.Synchronized)) {
                    ret = Color.FromArgb(103, 191, 116);
                }
                return ret;
            }
        }
        #region UI Properties
        public string NumberString
		{
			// For example, Number 12 shows the Num resource, a space and 12, while Number 0 or a
			// negative number shows the New resource.
			get => this.Number > 0 ? string.Format("{0} {1}", AppResources.Num, this.Number) : AppResources.New;
		}

		public string DeletedMessage
		{
			// Inserts NumberString into the ItemDeleted resource text, so an unsaved row reports
			// the New label.
			get => string.Format(AppResources.ItemDeleted, this.NumberString) ?? "";
		}

		public string InactivityTimeString
		{
			// For example, InactivityTime 1.5 with TimeCode h gives "1.5 h", with the double
			// printed in the current culture.
			get => $"{this.InactivityTime} {this.TimeCode}";
		}
        public SynchronizationState SynchronizationState { get; set; }
        public bool Selected { get; set; }

		public bool CurrentlySelected { get; set; }

		public bool CanBeSelected
		{
			get => true;
		}
        public bool CanBeSwiped { get; set; } = true;
        public bool CanBeSwipedLeft { get; set; } = true;
        public bool CanBeSwipedRight { get; set; } = true;
		#endregion
	}
}
