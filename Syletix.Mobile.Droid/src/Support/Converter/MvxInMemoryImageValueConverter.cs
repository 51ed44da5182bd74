/*
 * Turns image bytes into a Bitmap for binding. Null bytes give the ic_baseline_image_50px
 * placeholder drawable. Any other array is decoded directly, and Android returns null when it
 * cannot decode the bytes.
 */
using Android.App;
using Android.Graphics;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Syletix.Mobile.Droid.Support.Converter
{
    public class MvxInMemoryImageValueConverter : MvxValueConverter<byte[], Bitmap>
    {
        protected override Bitmap Convert(byte[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.ic_baseline_image_50px);
            else
                return BitmapFactory.DecodeByteArray(value, 0, value.Length);

        }
    }
}
