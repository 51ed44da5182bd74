// Stand-in for Google Material Components for Android (Xamarin.Google.Android.Material).
using System;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.AppBar
{
    public class MaterialToolbar : AndroidX.AppCompat.Widget.Toolbar
    {
    }
}

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetDialog : AndroidX.AppCompat.App.AppCompatDialog
    {
    }

    public class BottomSheetDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
    }

    public class BottomSheetBehavior : Java.Lang.Object
    {
        public const int StateExpanded = 3;

        public int State { get; set; }

        public static BottomSheetBehavior From(View view) => new BottomSheetBehavior();
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : ImageButton
    {
        public ColorStateList BackgroundTintList { get; set; }
    }
}

namespace Google.Android.Material.Snackbar
{
    public abstract class BaseTransientBottomBar : Java.Lang.Object
    {
        public abstract class BaseCallback : Java.Lang.Object
        {
            public const int DismissEventAction = 1;
        }
    }

    public class Snackbar : BaseTransientBottomBar
    {
        public View View { get; }

        public static Snackbar Make(View view, string text, int duration) => new Snackbar();

        public Snackbar AddCallback(BaseCallback callback) => this;

        public Snackbar SetAction(string text, Action<View> clickHandler) => this;

        public Snackbar SetActionTextColor(int color) => this;

        public void Show()
        {
        }

        public class Callback : BaseCallback
        {
            public virtual void OnDismissed(Snackbar transientBottomBar, int e)
            {
            }
        }
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : FrameLayout
    {
        public Tab GetTabAt(int index) => null;

        public class Tab : Java.Lang.Object
        {
            public TabView View { get; }

            public Tab SetText(string text) => this;
        }

        public sealed class TabView : LinearLayout
        {
        }
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public string Hint { get; set; }
    }
}
