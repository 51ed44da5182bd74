// Stand-in for the AndroidX bindings (Xamarin.AndroidX.*: Activity, AppCompat, Core, Fragment, Lifecycle, RecyclerView, SwipeRefreshLayout, Work).
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner : Android.Runtime.IJavaObject
    {
    }
}

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity, AndroidX.Lifecycle.ILifecycleOwner
    {
        public OnBackPressedDispatcher OnBackPressedDispatcher { get; } = new OnBackPressedDispatcher();
    }

    public abstract class OnBackPressedCallback : Java.Lang.Object
    {
        protected OnBackPressedCallback(bool enabled)
        {
        }

        public abstract void HandleOnBackPressed();
    }

    public sealed class OnBackPressedDispatcher : Java.Lang.Object
    {
        public void AddCallback(AndroidX.Lifecycle.ILifecycleOwner owner, OnBackPressedCallback onBackPressedCallback)
        {
        }
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
    }

    public abstract class FragmentManager : Java.Lang.Object
    {
        public abstract Fragment FindFragmentById(int id);
    }

    public class Fragment : Java.Lang.Object, AndroidX.Lifecycle.ILifecycleOwner
    {
        public FragmentActivity Activity { get; }
        public FragmentManager ChildFragmentManager { get; }
        public Context Context { get; }
        public bool HasOptionsMenu { get; set; }

        public FragmentActivity RequireActivity() => Activity;

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnResume()
        {
        }
    }

    public class DialogFragment : Fragment
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => null;
    }
}

namespace AndroidX.AppCompat.App
{
    public abstract class ActionBar : Java.Lang.Object
    {
        public abstract void Hide();

        public abstract void SetDisplayHomeAsUpEnabled(bool showHomeAsUp);

        public abstract void SetHomeButtonEnabled(bool enabled);

        public abstract void Show();
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public virtual ActionBar SupportActionBar { get; }
    }

    public class AppCompatDialog : Dialog
    {
    }

    public class AlertDialog : AppCompatDialog
    {
        public Button GetButton(int whichButton) => null;

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
            }

            public virtual AlertDialog Create() => new AlertDialog();

            public virtual Builder SetCustomTitle(View customTitleView) => this;

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => this;

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => this;

            public virtual Builder SetView(View view) => this;
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class SearchView : LinearLayout
    {
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public class QueryTextChangeEventArgs : EventArgs
        {
            public string NewText { get; }
        }
    }

    public class Toolbar : ViewGroup
    {
        public string Title { get; set; }

        public virtual void SetNavigationOnClickListener(View.IOnClickListener listener)
        {
        }
    }
}

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id) => 0;
    }

    public class PermissionChecker : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
    }
}

namespace AndroidX.Core.Content.Resources
{
    public sealed class ResourcesCompat : Java.Lang.Object
    {
        public static Android.Content.Res.ColorStateList GetColorStateList(Android.Content.Res.Resources res, int id, Java.Lang.Object theme) => null;

        public static Android.Graphics.Drawables.Drawable GetDrawable(Android.Content.Res.Resources res, int id, Java.Lang.Object theme) => null;

        public static Typeface GetFont(Context context, int id) => null;
    }
}

namespace AndroidX.Core.View
{
    public interface IMenuProvider : Android.Runtime.IJavaObject
    {
        void OnCreateMenu(IMenu menu, MenuInflater menuInflater);

        bool OnMenuItemSelected(IMenuItem menuItem);
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public Adapter GetAdapter() => null;

        public abstract class Adapter : Java.Lang.Object
        {
            public void NotifyItemChanged(int position)
            {
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            public View ItemView { get; }

            public int AdapterPosition { get; }
        }
    }

    public class ItemTouchHelper : Java.Lang.Object
    {
        public const int ActionStateSwipe = 1;
        public const int Start = 16;
        public const int End = 32;

        public ItemTouchHelper(Callback callback)
        {
        }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
        }

        public abstract class Callback : Java.Lang.Object
        {
            public static int MakeMovementFlags(int dragFlags, int swipeFlags) => swipeFlags << 8 | dragFlags << 16;

            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            public virtual void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
            {
            }

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);
        }

        public abstract class SimpleCallback : Callback
        {
            private readonly int _dragDirs;
            private readonly int _swipeDirs;

            protected SimpleCallback(int dragDirs, int swipeDirs)
            {
                _dragDirs = dragDirs;
                _swipeDirs = swipeDirs;
            }

            public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => MakeMovementFlags(_dragDirs, _swipeDirs);
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public bool Refreshing { get; set; }
    }
}

namespace AndroidX.Work
{
    public interface IOperation : Android.Runtime.IJavaObject
    {
    }

    public abstract class ListenableWorker : Java.Lang.Object
    {
        protected ListenableWorker(Context context)
        {
            ApplicationContext = context;
        }

        public Context ApplicationContext { get; }

        public abstract class Result : Java.Lang.Object
        {
            public static Result InvokeSuccess() => new Success();

            private sealed class Success : Result
            {
            }
        }
    }

    public abstract class Worker : ListenableWorker
    {
        protected Worker(Context context, WorkerParameters workerParams) : base(context)
        {
        }

        public abstract Result DoWork();
    }

    public sealed class WorkerParameters : Java.Lang.Object
    {
    }

    public abstract class WorkManager : Java.Lang.Object
    {
        public static WorkManager GetInstance(Context context) => null;

        public abstract IOperation CancelUniqueWork(string uniqueWorkName);

        public abstract IOperation EnqueueUniquePeriodicWork(string uniqueWorkName, ExistingPeriodicWorkPolicy existingPeriodicWorkPolicy, PeriodicWorkRequest periodicWork);
    }

    public abstract class WorkRequest : Java.Lang.Object
    {
    }

    public sealed class PeriodicWorkRequest : WorkRequest
    {
        public sealed class Builder : Java.Lang.Object
        {
            public Builder(Type workerClass, TimeSpan repeatInterval, TimeSpan flexInterval)
            {
            }

            public PeriodicWorkRequest Build() => new PeriodicWorkRequest();

            public Builder SetBackoffCriteria(BackoffPolicy backoffPolicy, long backoffDelay, Java.Util.Concurrent.TimeUnit timeUnit) => this;

            public Builder SetConstraints(Constraints constraints) => this;

            public Builder SetInitialDelay(long duration, Java.Util.Concurrent.TimeUnit timeUnit) => this;
        }
    }

    public sealed class Constraints : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            public Constraints Build() => new Constraints();

            public Builder SetRequiredNetworkType(NetworkType networkType) => this;

            public Builder SetRequiresBatteryNotLow(bool requiresBatteryNotLow) => this;

            public Builder SetRequiresCharging(bool requiresCharging) => this;

            public Builder SetRequiresDeviceIdle(bool requiresDeviceIdle) => this;
        }
    }

    public sealed class BackoffPolicy : Java.Lang.Object
    {
        public static BackoffPolicy Exponential { get; } = new BackoffPolicy();
    }

    public sealed class ExistingPeriodicWorkPolicy : Java.Lang.Object
    {
        public static ExistingPeriodicWorkPolicy Replace { get; } = new ExistingPeriodicWorkPolicy();
    }

    public sealed class NetworkType : Java.Lang.Object
    {
        public static NetworkType Connected { get; } = new NetworkType();
    }
}
