// Stand-in for Xamarin.Android's Mono.Android: Android.Graphics(.Drawables, .Pdf), Android.Text(.Method), Android.Util.
using System;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Cyan => new Color(unchecked((int)0xFF00FFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));

        public static implicit operator int(Color c) => c._argb;
    }

    public class Bitmap : Java.Lang.Object
    {
        public int Height { get; }
        public int Width { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap();

        public void EraseColor(int c)
        {
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => null;

        public static Bitmap DecodeResource(Resources res, int id) => null;
    }

    public class Canvas : Java.Lang.Object
    {
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }

        public void DrawOval(RectF oval, Paint paint)
        {
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
        }

        public void DrawText(string text, float x, float y, Paint paint)
        {
        }
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }
        public PaintFlags Flags { get; set; }
        public bool LinearText { get; set; }
        public Align TextAlign { get; set; }
        public float TextSize { get; set; }

        public float Ascent() => 0;

        public float Descent() => 0;

        public void SetARGB(int a, int r, int g, int b)
        {
        }

        public void SetStyle(Style style)
        {
        }

        public virtual Typeface SetTypeface(Typeface typeface) => typeface;

        public sealed class Align : Java.Lang.Object
        {
            public static Align Center { get; } = new Align();
        }

        public sealed class Style : Java.Lang.Object
        {
            public static Style Fill { get; } = new Style();
        }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
    }

    public class Matrix : Java.Lang.Object
    {
    }

    public sealed class Rect : Java.Lang.Object
    {
    }

    public class RectF : Java.Lang.Object
    {
        public float CenterX() => 0;

        public float CenterY() => 0;

        public void Offset(float dx, float dy)
        {
        }

        public void Set(float left, float top, float right, float bottom)
        {
        }
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface DefaultFromStyle(TypefaceStyle style) => new Typeface();
    }

    public enum TypefaceStyle
    {
        Normal = 0,
    }
}

namespace Android.Graphics.Pdf
{
    public enum PdfRenderMode
    {
        ForDisplay = 1,
    }

    public sealed class PdfRenderer : Java.Lang.Object
    {
        public PdfRenderer(Android.OS.ParcelFileDescriptor input)
        {
        }

        public int PageCount { get; }

        public Page OpenPage(int index) => new Page();

        public sealed class Page : Java.Lang.Object
        {
            public int Height { get; }
            public int Width { get; }

            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode)
            {
            }
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        NumberFlagDecimal = 8192,
        TextFlagMultiLine = 131072,
    }

    public class TextPaint : Android.Graphics.Paint
    {
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener : Android.Runtime.IJavaObject
    {
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener();
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Dip = 1,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public int DensityDpi { get; set; }
        public float Xdpi { get; set; }
    }

    public enum DisplayMetricsDensity
    {
        Default = 160,
    }

    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => value;
    }
}
