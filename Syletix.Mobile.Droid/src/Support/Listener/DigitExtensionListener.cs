/*
 * Limits an EditText's keyboard input to digits, the current culture's decimal separator and a
 * minus sign. This replaces any existing KeyListener.
 */
using Android.Text.Method;
using Android.Widget;
using System.Globalization;

namespace Syletix.Mobile.Droid.Support.Listener
{
    public static class DigitExtensionListener
    {
        public static void FixDigits(this EditText text)
        {
            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // With a culture whose separator is ",", this becomes "0123456789,-".
            var acceptedNumbers = "0123456789" + separator+"-";
            text.KeyListener = DigitsKeyListener.GetInstance(acceptedNumbers);
        }
    }
}
