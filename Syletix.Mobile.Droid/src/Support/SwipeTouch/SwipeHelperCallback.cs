/*
 * Lets users swipe RecyclerView rows bound to IListItem view models left or right. Behind the
 * moving row it paints a coloured background and an icon, then runs per-direction callbacks.
 * SwipeOptions supplies colours, icons, callbacks and the allowed direction at construction.
 * GetMovementFlags then decides per row whether a swipe may start, OnChildDraw paints each frame,
 * and OnSwiped invokes the callback. When the callback reports the item deleted, an optional
 * snackbar offers undo. Through SnackbarCallback it also runs a dismiss callback unless undo was
 * tapped.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Localization;
using MvvmCross;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android;
using System;

namespace Syletix.Mobile.Droid.Support.SwipeTouch
{
    /// <summary>
    /// T must be the DataContext type of the MvxRecyclerViewHolder rows. Rows whose context is not
    /// a T cannot be swiped.
    /// </summary>
    public class SwipeHelperCallback<T> : ItemTouchHelper.SimpleCallback
        where T : class, IListItem
    {
        //Colors
        private readonly int? _onSwipeLeftBackgroundResourceId;
        private readonly int? _onSwipeRightBackgroundResourceId;
        private readonly int? _onSwipeLeftDrawableIconId;
        private readonly int? _onSwipeRightDrawableIconId;
        private const float ALPHA_FULL = 1.0f;
        private readonly Func<T, bool> _onSwipeLeft;
        private readonly Func<T, bool> _onSwipeRight;
        private readonly Action<T> _onSwipeLeftSnackbarAction;
        private readonly Action<T> _onSwipeRightSnackbarAction;
        private readonly Action<T> _onSwipeLeftSnackbarDismissCallback;
        private readonly Action<T> _onSwipeRightSnackbarDismissCallback;
        private readonly bool _showLeftSnackbar;
        private readonly bool _showRightSnackbar;
        private readonly RecyclerView _recyclerView;
        private readonly MvxSwipeRefreshLayout _swipeRefreshLayout;
        /// <summary>
        /// Start, End or both, copied from SwipeOptions.Direction. It also limits which directions
        /// GetMovementFlags grants.
        /// </summary>
        private int _direction;

        /// <summary>
        /// Passes zero drag directions and the options' Direction to the base class. The optional
        /// swipeRefreshLayout, when given, blocks swipes while it is refreshing.
        /// </summary>
        public SwipeHelperCallback(SwipeOptions<T> swipeOptions, RecyclerView recyclerView, MvxSwipeRefreshLayout swipeRefreshLayout = null)
            : base(0, swipeOptions.Direction)
        {
            _onSwipeLeftBackgroundResourceId = swipeOptions.OnSwipeLeftBackgroundResourceId;
            _onSwipeRightBackgroundResourceId = swipeOptions.OnSwipeRightBackgroundResourceId;
            _onSwipeLeftDrawableIconId = swipeOptions.OnSwipeLeftDrawableIconId;
            _onSwipeRightDrawableIconId = swipeOptions.OnSwipeRightDrawableIconId;
            _onSwipeLeft = swipeOptions.OnSwipeLeft;
            _onSwipeRight = swipeOptions.OnSwipeRight;
            _onSwipeLeftSnackbarAction = swipeOptions.OnSwipeLeftSnackbarAction;
            _onSwipeRightSnackbarAction = swipeOptions.OnSwipeRightSnackbarAction;
            _onSwipeLeftSnackbarDismissCallback = swipeOptions.OnSwipeLeftSnackbarDismissCallback;
            _onSwipeRightSnackbarDismissCallback = swipeOptions.OnSwipeRightSnackbarDismissCallback;
            _showLeftSnackbar = swipeOptions.ShowLeftSnackbar;
            _showRightSnackbar = swipeOptions.ShowRightSnackbar;
            _direction = swipeOptions.Direction;
            _recyclerView = recyclerView;
            _swipeRefreshLayout = swipeRefreshLayout;
        }

        /// <summary>
        /// Reordering is not supported. Returning false refuses every move, and GetMovementFlags
        /// never grants drag flags.
        /// </summary>
        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            return false;
        }
        /// <summary>
        /// Only swipe frames are custom-drawn. Other action states use the base drawing.
        /// </summary>
        public override void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            if (actionState == ItemTouchHelper.ActionStateSwipe)
            {
                Color onSwipeLeftBackground = Color.Red;
                Bitmap onSwipeLeftDrawableIcon = null;
                Color onSwipeRightBackground = Color.Red;
                Bitmap onSwipeRightDrawableIcon = null;

                // Colour and icon are resolved on every frame from the stored resource ids. Both
                // ids must be set whenever OnSwipeLeft is set, because .Value throws on a null
                // int?. The red defaults remain only for a direction without a callback, and that
                // direction is never painted.
                if (_onSwipeLeft != null)
                {
                    var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();

                    onSwipeLeftBackground = new Color(ContextCompat.GetColor(activity.Activity,
                       _onSwipeLeftBackgroundResourceId.Value));

                    onSwipeLeftDrawableIcon = BitmapFactory.DecodeResource(
                       Android.App.Application.Context.Resources, _onSwipeLeftDrawableIconId.Value);
                }

                if (_onSwipeRight != null)
                {
                    var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();

                    onSwipeRightBackground = new Color(ContextCompat.GetColor(activity.Activity,
                        _onSwipeRightBackgroundResourceId.Value));

                    onSwipeRightDrawableIcon = BitmapFactory.DecodeResource(
                        Android.App.Application.Context.Resources, _onSwipeRightDrawableIconId.Value);
                }

                var itemView = viewHolder.ItemView;
                var paint = new Paint();

                // Positive dX is a rightward swipe. The background fills from the row's left edge
                // to dX, and the icon sits 16 dp in from the left, vertically centred. A leftward
                // swipe (negative dX) mirrors this from the right edge. The icon is drawn only
                // while the finger is down.
                if (dX > 0 && _onSwipeRight != null)
                {
                    paint.SetARGB(onSwipeRightBackground.A, onSwipeRightBackground.R, onSwipeRightBackground.G,
                        onSwipeRightBackground.B);
                    c.DrawRect(itemView.Left, itemView.Top, dX, itemView.Bottom, paint);

                    if (isCurrentlyActive)
                    {
                        c.DrawBitmap(onSwipeRightDrawableIcon, itemView.Left + ConvertDpToPx(16),
                            itemView.Top + (itemView.Bottom - itemView.Top - onSwipeRightDrawableIcon.Height) / 2f, paint);
                    }
                }
                else if (dX < 0 && _onSwipeLeft != null)
                {
                    paint.SetARGB(onSwipeLeftBackground.A, onSwipeLeftBackground.R, onSwipeLeftBackground.G,
                        onSwipeLeftBackground.B);
                    c.DrawRect(itemView.Right + dX, itemView.Top,
                        itemView.Right, itemView.Bottom, paint);

                    if (isCurrentlyActive)
                    {
                        c.DrawBitmap(onSwipeLeftDrawableIcon, itemView.Right - ConvertDpToPx(16) - onSwipeLeftDrawableIcon.Width,
                            itemView.Top + (itemView.Bottom - itemView.Top - onSwipeLeftDrawableIcon.Height) / 2f, paint);
                    }
                }

                // Fades the row as it travels. For example, dX = -270 on a 540 px wide row gives
                // alpha 1 - 270/540 = 0.5. Once the finger lifts, the row is drawn fully opaque
                // while it settles.
                var alpha = ALPHA_FULL - Math.Abs(dX) / viewHolder.ItemView.Width;

                viewHolder.ItemView.TranslationX = dX;
                viewHolder.ItemView.Alpha = isCurrentlyActive ? alpha : ALPHA_FULL;
            }
            else
            {
                base.OnChildDraw(c, recyclerView, viewHolder, dX, dY, actionState, isCurrentlyActive);
            }
        }

        /// <summary>
        /// Scales dp by the screen's horizontal dpi over the default density of 160. With Xdpi 320,
        /// 16 dp becomes round(16 * 2) = 32 px.
        /// </summary>
        private int ConvertDpToPx(int dp)
        {
            return (int)Math.Round(dp * (Resources.System.DisplayMetrics.Xdpi / (int)DisplayMetricsDensity.Default));
        }

        /// <summary>
        /// Runs per row whenever a swipe may start, so the row's CanBeSwipedLeft/CanBeSwipedRight
        /// flags and the refresh state are read live.
        /// </summary>
        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            var vm = ((MvxRecyclerViewHolder)viewHolder).DataContext as T;

            int dragFlags = 0;
            int swipeFlags = 0;

            // No swipe is granted while the optional refresh layout is refreshing, or when the row
            // has no T context.
            bool isRefreshing = _swipeRefreshLayout == null ? false : _swipeRefreshLayout != null && _swipeRefreshLayout.Refreshing;
            // Left maps to Start and right to End. Each needs both the row's own flag and a
            // configured direction that includes it. For example, Direction End with a row
            // allowing both yields End only.
            bool canBeSwipedLeft = vm != null && !isRefreshing && vm.CanBeSwipedLeft && (_direction == ItemTouchHelper.Start || _direction == (ItemTouchHelper.Start | ItemTouchHelper.End));
            bool canBeSwipedRight = vm != null && !isRefreshing && vm.CanBeSwipedRight && (_direction == ItemTouchHelper.End || _direction == (ItemTouchHelper.Start | ItemTouchHelper.End));

            if (canBeSwipedLeft && canBeSwipedRight)
                swipeFlags = ItemTouchHelper.Start | ItemTouchHelper.End;
            else if (canBeSwipedLeft)
                swipeFlags = ItemTouchHelper.Start;
            else if (canBeSwipedRight)
                swipeFlags = ItemTouchHelper.End;

            return MakeMovementFlags(dragFlags, swipeFlags);
        }

        /// <summary>
        /// Start runs the OnSwipeLeft callback and End runs OnSwipeRight.
        /// </summary>
        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            var mvxViewHolder = (MvxRecyclerViewHolder)viewHolder;

            var vm = mvxViewHolder.DataContext as T;

            // Rows without a T context are ignored; GetMovementFlags does not grant them a swipe
            // anyway.
            if (vm is null)
                return;


            if (direction == ItemTouchHelper.End)
            {
                // The callback returns true when the item was removed. False means the row stays
                // in the list.
                var isDeleted = _onSwipeRight(vm);

                // The swiped row is still translated off-screen, so telling the adapter the item
                // changed brings it back into view.
                if (!isDeleted)
                    _recyclerView.GetAdapter()?.NotifyItemChanged(viewHolder.AdapterPosition);

                // The snackbar shows the item's DeletedMessage, with white action and message
                // text.
                if (isDeleted && _showRightSnackbar)
                {
                    var snackbar = Google.Android.Material.Snackbar.Snackbar.Make(_recyclerView, vm.DeletedMessage, 0)
                        .SetActionTextColor((int)Color.White);

                    // The undo button appears only when an undo action is configured. Tapping it
                    // passes the same view model back.
                    if (_onSwipeRightSnackbarAction is not null)
                    {
                        snackbar.SetAction(AppResources.Undo, (v) =>
                        {
                            _onSwipeRightSnackbarAction(vm);

                        });
                    }

                    snackbar.View.FindViewById<Android.Widget.TextView>(Resource.Id.snackbar_text)
                            .SetTextColor(Color.White);

                    // SnackbarCallback runs the dismiss callback on any dismissal other than
                    // tapping undo, such as a timeout.
                    snackbar.AddCallback(new SnackbarCallback<T>(vm, _onSwipeRightSnackbarDismissCallback));

                    snackbar.Show();
                }
            }
            else if (direction == ItemTouchHelper.Start)
            {
                // Same flow as the right swipe, using the left-side callback, snackbar flag, undo
                // action and dismiss callback.
                var isDeleted = _onSwipeLeft(vm);

                if (!isDeleted)
                    _recyclerView.GetAdapter()?.NotifyItemChanged(viewHolder.AdapterPosition);

                if (isDeleted && _showLeftSnackbar)
                {
                    var snackbar = Google.Android.Material.Snackbar.Snackbar.Make(_recyclerView, vm.DeletedMessage, 0)
                        .SetActionTextColor((int)Color.White);

                    if (_onSwipeLeftSnackbarAction is not null)
                    {
                        snackbar.SetAction(AppResources.Undo, (v) =>
                        {
                            _onSwipeLeftSnackbarAction(vm);
                        });
                    }

                    snackbar.View.FindViewById<Android.Widget.TextView>(Resource.Id.snackbar_text)
                        .SetTextColor(Color.White);

                    snackbar.AddCallback(new SnackbarCallback<T>(vm, _onSwipeLeftSnackbarDismissCallback));

                    snackbar.Show();
                }
            }
        }
    }

    /// <summary>
    /// Holds the swiped item and an optional callback for the snackbar's dismiss event.
    /// </summary>
    internal class SnackbarCallback<T> : Google.Android.Material.Snackbar.Snackbar.Callback
        where T : class, IListItem
    {
        private T _listItem;
        private Action<T> _callback;

        public SnackbarCallback(T listItem, Action<T> callback)
        {
            _listItem = listItem;
            _callback = callback;
        }

        public override void OnDismissed(Google.Android.Material.Snackbar.Snackbar transientBottomBar, int e)
        {
            base.OnDismissed(transientBottomBar, e);

            // DismissEventAction means the undo button closed the snackbar, so the callback is
            // skipped and only the undo action runs. A null callback is ignored.
            if (e != DismissEventAction)
                _callback?.Invoke(_listItem);
        }
    }
}
