using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Widget;
using System;
using static Android.Animation.ValueAnimator;
using static Android.Animation.ValueAnimator.IAnimatorUpdateListener;
using static Android.Provider.CalendarContract;

namespace Syletix.Mobile.Droid.Support.Listener
{
    /// <summary>
    /// It implements IDialogInterfaceOnShowListener but declares no members of its own.
    /// </summary>
    public class DialogInterfaceShowListener : Java.Lang.Object, IDialogInterfaceOnShowListener
    {
    }
}
