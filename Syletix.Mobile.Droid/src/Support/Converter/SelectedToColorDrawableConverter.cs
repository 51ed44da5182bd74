/*
 * Picks a background ColorDrawable from a bool selection flag, using colours from the current top
 * activity, which is resolved from the IoC container on each call. A bool parameter adds a third
 * colour. If the value is true the result is black. If it is false, the result is colorAccent when
 * the parameter is true, and colorBackground otherwise. For example, value false with parameter
 * true gives colorAccent. A null or non-bool parameter gives only black or background. Every
 * branch assigns a drawable, so the result is never null.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.Core.Content;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android;
using System;
using System.Globalization;

namespace Syletix.Mobile.Droid.Support.Converter
{
    public class SelectedToColorDrawableConverter : MvxValueConverter<bool, ColorDrawable>
    {
        protected override ColorDrawable Convert(bool value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            ColorDrawable result = null;

            if (parameter != null && parameter.GetType() == typeof(bool))
            {
                if (value)
                {
                    result = new ColorDrawable(new Color(
                        ContextCompat.GetColor(activity, Resource.Color.colorBlack)));
                }
                else if (!(bool)parameter)
                {
                    result = new ColorDrawable(new Color(
                        ContextCompat.GetColor(activity, Resource.Color.colorBackground)));
                }
                else if ((bool)parameter)
                {
                    result = new ColorDrawable(new Color(
                        ContextCompat.GetColor(activity, Resource.Color.colorAccent)));
                }
            }
            else if (value)
            {
                result = new ColorDrawable(new Color(
                    ContextCompat.GetColor(activity, Resource.Color.colorBlack)));
            }
            else
            {
                result = new ColorDrawable(new Color(
                    ContextCompat.GetColor(activity, Resource.Color.colorBackground)));
            }

            return result;
        }
    }
}
