/*
 * Static Android helpers: a foreground check for the calling process, and two conversions that
 * treat the input as density-independent pixels and return physical pixels from the application
 * context's display metrics.
 */
using System;
using Android.App;

namespace Syletix.Mobile.Droid.Support
{
    public class Utils
    {
        public static bool IsInForeground()
        {
            var appProcessInformation = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(appProcessInformation);

            return appProcessInformation.Importance == Importance.Foreground;
        }

        public static int ConvertToDp(int value)
        {
            return (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, value, Xamarin.Essentials.Platform.AppContext.Resources.DisplayMetrics);
        }

        public static int ConvertDpToPixel(int value)
        {
            var dpi = (float)Xamarin.Essentials.Platform.AppContext.Resources.DisplayMetrics.DensityDpi;
            // 160 dpi is Android's baseline density, so 10 dp at 320 dpi gives 10 * (320 / 160) =
            // 20 px, with any fraction truncated by the int cast.
            int pixel = (int)((float)value * (dpi / 160.0f));
            return pixel;
        }
    }
}
