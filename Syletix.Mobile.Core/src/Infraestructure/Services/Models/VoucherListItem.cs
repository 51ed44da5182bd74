/*
 * Display model for a voucher row: stored fields plus computed strings and a color derived from
 * the synchronization state and the creation date.
 */
using Syletix.Mobile.Core.Infraestructure.Domain;
using Syletix.Mobile.Core.Localization;
using SyleBex.Support;
using System;
using System.Drawing;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models
{
    public class VoucherListItem
    {
        public int Id { get; set; }

        public int Number { get; set; }

        public string Responsible { get; set; }

        public string VoucherType { get; set; }

        public DateTime CreatedDate { get; set; }

        public string Details { get; set; }

        public SynchronizationState SynchronizationState { get; set; }

        public string State
        {
            get
            {
                // Only SynchronizationState.Synchronized gives "S"; every other state falls back
                // to "N".
                var result = "N";
                if (SynchronizationState.Equals(SynchronizationState.Synchronized))
                    result = "S";
                return result;
            }
        }

        public Color StateColor
        {
            get
            {
                // Same split as State: Synchronized maps to RGB 103,191,116 and any other state to
                // 241,99,100.
                var result = Color.FromArgb(241, 99, 100);//#F16364
                if (SynchronizationState.Equals(SynchronizationState.Synchronized))
                    result = Color.FromArgb(103, 191, 116);//#67BF74
                return result;
            }
        }

        public string Date => CreatedDate.ToShortRelativeFormat();

        /// <summary>
        /// Prefixes the number with the localized AppResources.Num text and a space, so Number 42
        /// becomes that text followed by " 42".
        /// </summary>
        public string NumberString => $"{AppResources.Num} {Number}";
    }
}
