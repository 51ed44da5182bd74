/*
 * Adapts a C# Action into an Android click listener, and each click invokes it with no arguments.
 */
using Android.Views;
using System;

namespace Syletix.Mobile.Droid.Support.Listener
{
    public class ClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private Action _action;

        public ClickListener(Action action)
        {
            _action = action;
        }

        public void OnClick(View v)
        {
            _action.Invoke();
        }
    }
}
