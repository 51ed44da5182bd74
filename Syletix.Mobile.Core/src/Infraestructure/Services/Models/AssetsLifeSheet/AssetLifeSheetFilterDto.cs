/*
 * Filter criteria for requesting an asset's life sheet.
 */
using System;

namespace Syletix.Mobile.Core.Infraestructure.Services.Models.AssetsLifeSheet
{
    public class AssetLifeSheetFilterDto
    {
        /// <summary>
        /// Both dates are nullable, so either bound can be left unset.
        /// </summary>
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public AssetDto Asset { get; set; }
        /// <summary>
        /// This defaults to "LIFE_SHEET" unless the caller overrides it.
        /// </summary>
        public string InformationType { get; set; } = "LIFE_SHEET";
    }
}
