// Stand-in for Xamarin.Android's Mono.Android: Android, Android.App, Android.Content(.PM/.Res), Android.OS.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }

    public sealed class Resource
    {
        public static class Color
        {
            public const int Transparent = 17170445;
        }

        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        public Application Application { get; }
        public virtual MenuInflater MenuInflater { get; }
        public string Title { get; set; }
        public Window Window { get; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void SetContentView(int layoutResID)
        {
        }

        public T FindViewById<T>(int id) where T : View => null;

        public virtual void Finish()
        {
        }

        public virtual void OnBackPressed()
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
        }

        public void RunOnUiThread(Action action) => action();
    }

    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        protected Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public static Context Context { get; }

        public virtual void OnCreate()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance { get; set; }
        }
    }

    public enum Importance
    {
        Foreground = 100,
    }

    public class AlarmManager : Java.Lang.Object
    {
        public virtual void Cancel(PendingIntent operation)
        {
        }

        public virtual void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
        }
    }

    public enum AlarmType
    {
        ElapsedRealtimeWakeup = 2,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 67108864,
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public T FindViewById<T>(int id) where T : View => null;

        public virtual void SetOnShowListener(IDialogInterfaceOnShowListener listener)
        {
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";

        public virtual Java.IO.File CacheDir { get; }
        public virtual string PackageName { get; }
        public virtual Resources Resources { get; }

        public virtual Java.IO.File GetExternalFilesDir(string type) => null;

        public virtual Java.Lang.Object GetSystemService(string name) => null;

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray();

        public virtual void StartActivity(Intent intent)
        {
        }
    }

    public class ContextWrapper : Context
    {
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 268435456,
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1,
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
    }

    public interface IDialogInterfaceOnShowListener : Android.Runtime.IJavaObject
    {
        void OnShow(IDialogInterface dialog);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryHome = "android.intent.category.HOME";

        public Intent(string action)
        {
        }

        public Intent(Context packageContext, Type type)
        {
        }

        public virtual Intent AddCategory(string category) => this;

        public virtual Intent SetAction(string action) => this;

        public virtual Intent SetFlags(ActivityFlags flags) => this;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum LaunchMode
    {
        SingleTop = 1,
    }

    public enum Permission
    {
        Granted = 0,
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList();
    }

    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; }
        public DisplayMetrics DisplayMetrics { get; }

        public int GetIdentifier(string name, string defType, string defPackage) => 0;
    }

    public class TypedArray : Java.Lang.Object
    {
        public Android.Graphics.Color GetColor(int index, int defValue) => new Android.Graphics.Color(defValue);

        public float GetDimension(int index, float defValue) => defValue;

        public string GetString(int index) => null;

        public bool HasValue(int index) => false;

        public void Recycle()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public static class Environment
    {
        public static string DirectoryDcim { get; } = "DCIM";
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode) => new ParcelFileDescriptor();
    }

    [Flags]
    public enum ParcelFileMode
    {
        ReadOnly = 268435456,
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime() => 0;
    }
}
