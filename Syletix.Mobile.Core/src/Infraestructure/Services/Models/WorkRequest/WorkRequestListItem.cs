/*
 * Represents one work request as a list row and derives its display and interaction flags from a
 * few stored fields. NumberString, State and StateColor turn the number, authorization flag,
 * linked work order and synchronization state into text and a color. CanBeSwipedLeft and
 * CanBeSelected gate row actions on whether a work order already exists. Every derived value is
 * recomputed on each read.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Localization;
using SyleBex.Support;
using System;
using System.Drawing;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest
{
    public class WorkRequestListItem : IListItem
    {
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// A number of zero or below shows the localized New text. Otherwise the result is the Num
        /// resource and the number; for example, Number 42 gives that text followed by " 42".
        /// </summary>
        public string NumberString
        {
            get
            {
                if (Number <= 0)
                {
                    return AppResources.New;
                }
                return $"{AppResources.Num} {Number}";
            }
        }

        public int? WorkOrderId { get; set; }

        public Guid? GenerateWorkOrderId { get; set; }

        public DateTime CreatedDate { get; set; }

        public string Date => CreatedDate.ToShortRelativeFormat();

        public int? AttendantId { get; set; }

        public string Requester { get; set; }

        public string Asset { get; set; }

        public string UrgencyLevel { get; set; }

        public string Details { get; set; }

        public bool ToAuthorize { get; set; }

        public string AssociatedVoucherType { get; set; }

        public DateTime? RequiredDate { get; set; }

        /// <summary>
        /// The first match wins: currently selected gives ●, awaiting authorization gives an empty
        /// string, linked to a work order gives O, synchronized gives S, and anything else gives N.
        /// Example: ToAuthorize true with WorkOrderId 12 gives an empty string, because
        /// authorization is tested before the work order.
        /// </summary>
        public string State
        {
            get
            {
                var result = "N";
                if (CurrentlySelected)
                {
                    result = "●";
                }
                else if (ToAuthorize)
                {
                    result = "";
                }
                else if (WorkOrderId != null)
                {
                    result = "O";
                }
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = "S";
                }
                return result;
            }
        }

        /// <summary>
        /// Follows State's order without the CurrentlySelected test, so a selected row keeps the
        /// color of its underlying state. The starting value (241, 99, 100) remains for
        /// unsynchronized rows with no work order and no authorization flag.
        /// </summary>
        public Color StateColor
        {
            get
            {
                var result = Color.FromArgb(241, 99, 100);
                if(ToAuthorize)
                {
                    result = Color.FromArgb(216, 180, 106);
                }
                else if (WorkOrderId != null)
                {
                    result = Color.FromArgb(32, 147, 205);
                }
                else if (SynchronizationState.Equals(SynchronizationState.Synchronized))
                {
                    result = Color.FromArgb(103, 191, 116);
                }
                return result;
            }
        }

        public bool? CanCreateWorkOrder { get; set; }

        public SynchronizationState SynchronizationState { get; set; }

        
        /// <summary>
        /// A left swipe is allowed only when there is no linked work order and the voucher type is
        /// empty or equals "ASC" ignoring case. So "asc" passes, and any other text blocks the
        /// swipe.
        /// </summary>
        public bool CanBeSwipedLeft
        {
            get
            {
                return WorkOrderId == null && (
                    string.IsNullOrEmpty(AssociatedVoucherType) || string.Compare(AssociatedVoucherType, "ASC", ignoreCase: true) == 0
                    );
            }
            set
            {
                // Worked out from the work order and the voucher type, so a value set here is
                // not kept.
            }
        }

        public bool CanBeSwiped { get; set; } = true;

        public bool CanBeSwipedRight { get; set; } = true;

        public bool Selected { get; set; }

        public bool CurrentlySelected { get; set; }

        /// <summary>
        /// Selection requires no linked work order, a non-empty UrgencyLevel and a RequiredDate; if
        /// any one is missing, the row cannot be selected.
        /// </summary>
        public bool CanBeSelected => WorkOrderId == null && 
            !string.IsNullOrEmpty(UrgencyLevel) && 
            RequiredDate != null;

        /// <summary>
        /// Uses NumberString, so a request numbered zero or below is reported with the New text.
        /// </summary>
        public string DeletedMessage => string.Format(AppResources.ItemDeleted, NumberString);
    }
}
