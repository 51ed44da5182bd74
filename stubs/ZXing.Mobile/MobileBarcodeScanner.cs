// Stand-in for ZXing.Net.Mobile (ZXing.Mobile.MobileBarcodeScanner, MobileBarcodeScanningOptions): the host supplies the scanned text.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }

    public class MobileBarcodeScanner
    {
        /// <summary>
        /// What the camera reads, set by the host or a test: the text of the next code, or null
        /// when the user closes the scanner.
        /// </summary>
        public static Func<MobileBarcodeScanningOptions, string> OnScan { get; set; }

        private bool _cancelled;

        public bool UseCustomOverlay { get; set; }

        /// <summary>
        /// The code read, or null when the scan is cancelled.
        /// </summary>
        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var text = OnScan?.Invoke(options);
            return Task.FromResult(text == null ? null : ToResult(text, options));
        }

        /// <summary>
        /// Hands each code read to the handler until Cancel is called or the scanner is closed.
        /// </summary>
        public Task ScanContinuously(MobileBarcodeScanningOptions options, Action<Result> scanHandler)
        {
            while (!_cancelled)
            {
                var text = OnScan?.Invoke(options);
                if (text == null)
                    break;
                scanHandler(ToResult(text, options));
            }
            return Task.CompletedTask;
        }

        public void Cancel() => _cancelled = true;

        // The format is the first the scan looks for (QR code when none is given).
        private static Result ToResult(string text, MobileBarcodeScanningOptions options)
            => new Result(text, null, null, options?.PossibleFormats?.Count > 0 ? options.PossibleFormats[0] : BarcodeFormat.QR_CODE);
    }
}
