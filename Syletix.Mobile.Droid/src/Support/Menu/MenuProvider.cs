/*
 * Adapts two delegates into an AndroidX IMenuProvider. The host calls OnCreateMenu to build the
 * menu and OnMenuItemSelected on each tap. Both calls pass straight to the stored delegates.
 */
using Android.Views;
using AndroidX.Core.View;
using System;

namespace Syletix.Mobile.Droid.Support.Menu
{
    public class MenuProvider : Java.Lang.Object, IMenuProvider
    {
        private Action<IMenu, MenuInflater> _onCreateMenu;
        private Func<IMenuItem, bool> _onMenuItemSelected;

        public MenuProvider(Action<IMenu, MenuInflater> onCreateMenu, Func<IMenuItem, bool> onMenuItemSelected)
        {
            _onCreateMenu = onCreateMenu;
            _onMenuItemSelected = onMenuItemSelected;
        }

        public void OnCreateMenu(IMenu menu, MenuInflater menuInflater)
        {
            _onCreateMenu(menu, menuInflater);
        }

        public bool OnMenuItemSelected(IMenuItem item)
        {
            // The delegate's bool is reported back as whether the item was handled.
            return _onMenuItemSelected(item);
        }
    }
}
