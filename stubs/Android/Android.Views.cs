// Stand-in for Xamarin.Android's Mono.Android: Android.Views and Android.Widget.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        protected View()
        {
        }

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;

        public Context Context { get; }
        public Resources Resources => Context?.Resources;
        public float Alpha { get; set; }
        public bool Clickable { get; set; }
        public virtual bool Enabled { get; set; }
        public bool Focusable { get; set; }
        public virtual int Id { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public float TranslationX { get; set; }
        public ViewStates Visibility { get; set; }
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
        public int Width { get; }
        public int Height { get; }

        public static int GenerateViewId() => 0;

        public static int ResolveSize(int size, int measureSpec) => size;

        public T FindViewById<T>(int id) where T : View => null;

        public void Invalidate()
        {
        }

        public void Layout(int l, int t, int r, int b)
        {
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
        }

        public virtual void SetBackgroundColor(Color color)
        {
        }

        public virtual void SetBackgroundResource(int resid)
        {
        }

        public void SetMinimumHeight(int minHeight)
        {
        }

        public void SetMinimumWidth(int minWidth)
        {
        }

        public void SetOnClickListener(IOnClickListener l)
        {
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener : Android.Runtime.IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; }
            public bool Handled { get; set; }
        }
    }

    public abstract class ViewGroup : View
    {
        protected ViewGroup()
        {
        }

        protected ViewGroup(Context context) : base(context)
        {
        }

        public virtual void AddView(View child)
        {
        }

        public virtual View GetChildAt(int index) => null;

        public virtual void RemoveAllViews()
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
        }

        public class MarginLayoutParams : LayoutParams
        {
            public int BottomMargin { get; set; }
            public int LeftMargin { get; set; }
            public int MarginEnd { get; set; }
            public int MarginStart { get; set; }
            public int RightMargin { get; set; }
            public int TopMargin { get; set; }
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        CenterVertical = 16,
        Center = 17,
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem FindItem(int id);
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        View ActionView { get; }
        int ItemId { get; }

        IMenuItem SetTitle(string title);

        IMenuItem SetVisible(bool visible);
    }

    public class LayoutInflater : Java.Lang.Object
    {
    }

    public class MenuInflater : Java.Lang.Object
    {
        public virtual void Inflate(int menuRes, IMenu menu)
        {
        }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked { get; }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Cancel = 3,
    }

    public class Window : Java.Lang.Object
    {
        public virtual void AddFlags(WindowManagerFlags flags)
        {
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        protected TextView()
        {
        }

        public TextView(Context context) : base(context)
        {
        }

        public GravityFlags Gravity { get; set; }
        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
        public IKeyListener KeyListener { get; set; }
        public string Text { get; set; }
        public float TextSize { get; set; }
        public Typeface Typeface { get; set; }

        public void SetAllCaps(bool allCaps)
        {
        }

        public void SetTextColor(Color color)
        {
        }

        public void SetTextColor(ColorStateList colors)
        {
        }
    }

    public class EditText : TextView
    {
        protected EditText()
        {
        }

        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        protected Button()
        {
        }

        protected Button(Context context) : base(context)
        {
        }
    }

    public abstract class CompoundButton : Button
    {
        protected CompoundButton()
        {
        }

        protected CompoundButton(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }

        public virtual void SetButtonDrawable(int resId)
        {
        }
    }

    public class CheckBox : CompoundButton
    {
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        protected ImageView()
        {
        }

        public ImageView(Context context) : base(context)
        {
        }

        public void SetAdjustViewBounds(bool adjustViewBounds)
        {
        }

        public void SetImageBitmap(Bitmap bm)
        {
        }

        public void SetImageDrawable(Drawable drawable)
        {
        }

        public void SetImageResource(int resId)
        {
        }

        public void SetScaleType(ScaleType scaleType)
        {
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            public static ScaleType CenterInside { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
    }

    public class FrameLayout : ViewGroup
    {
    }

    public class LinearLayout : ViewGroup
    {
        protected LinearLayout()
        {
        }

        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public void SetGravity(GravityFlags gravity)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        public void Check(int id)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        protected RelativeLayout()
        {
        }

        public RelativeLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int w, int h)
            {
            }

            public void AddRule(LayoutRules verb)
            {
            }

            public void AddRule(LayoutRules verb, int subject)
            {
            }
        }
    }

    public enum LayoutRules
    {
        RightOf = 1,
        AlignParentStart = 20,
        AlignParentEnd = 21,
    }
}
