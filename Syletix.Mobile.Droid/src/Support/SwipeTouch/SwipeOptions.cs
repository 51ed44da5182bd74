/*
 * Carries the swipe configuration that SwipeHelperCallback copies at construction. The allowed
 * direction is derived from which swipe callbacks are set rather than set directly. Colour and
 * icon resource ids are needed for each direction that has a callback. Both snackbar flags default
 * to true.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using System;

namespace Syletix.Mobile.Droid.Support.SwipeTouch
{
    public class SwipeOptions<T> where T : class, IListItem
    {
        public int Direction
        {
            get
            {
                // Left only gives Start and right only gives End. Both callbacks, or neither, give
                // Start | End.
                int _direction = AndroidX.RecyclerView.Widget.ItemTouchHelper.Start;

                if (OnSwipeLeft != null && OnSwipeRight == null)
                    _direction = AndroidX.RecyclerView.Widget.ItemTouchHelper.Start;
                else if (OnSwipeLeft == null && OnSwipeRight != null)
                    _direction = AndroidX.RecyclerView.Widget.ItemTouchHelper.End;
                else
                    _direction = AndroidX.RecyclerView.Widget.ItemTouchHelper.Start | AndroidX.RecyclerView.Widget.ItemTouchHelper.End;

                return _direction;
            }
        }
        public int? OnSwipeLeftBackgroundResourceId { get; set; }
        public int? OnSwipeRightBackgroundResourceId { get; set; }
        public int? OnSwipeLeftDrawableIconId { get; set; }
        public int? OnSwipeRightDrawableIconId { get; set; }
        /// <summary>
        /// Each callback returns true when the item was deleted, which is the condition for showing
        /// the snackbar.
        /// </summary>
        public Func<T, bool> OnSwipeLeft { get; set; }
        public Func<T, bool> OnSwipeRight { get; set; }

        public Action<T> OnSwipeLeftSnackbarAction { get; set; }

        public Action<T> OnSwipeRightSnackbarAction { get; set; }
        public Action<T> OnSwipeLeftSnackbarDismissCallback { get; set; }
        public Action<T> OnSwipeRightSnackbarDismissCallback { get; set; }
        public bool ShowLeftSnackbar { get; set; } = true;
        public bool ShowRightSnackbar { get; set; } = true;
    }
}
