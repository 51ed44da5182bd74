using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Google.Android.Material.BottomSheet;
using System;

namespace Syletix.Mobile.Droid.Support.Listener
{
    /// <summary>
    /// Opens a bottom sheet dialog fully expanded instead of at its peek height.
    /// </summary>
    public class DialogInterfaceShowListener : Java.Lang.Object, IDialogInterfaceOnShowListener
    {
        public void OnShow(IDialogInterface dialog)
        {
            var bottomSheet = ((Dialog)dialog).FindViewById<FrameLayout>(Resource.Id.design_bottom_sheet);
            BottomSheetBehavior.From(bottomSheet).State = BottomSheetBehavior.StateExpanded;
        }
    }
}
