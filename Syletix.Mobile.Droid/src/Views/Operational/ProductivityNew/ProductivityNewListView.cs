/*
 * Shows the productivity-news list in the main screen's content frame, with pull-to-refresh,
 * search, and swipe-left delete with an undo snackbar. OnCreateView inflates the layout and binds
 * the list, the floating button and the refresh layout to view-model commands and IsBusy. It then
 * attaches an ItemTouchHelper whose SwipeOptions send swipe, undo and dismiss events back to the
 * view model. OnCreateOptionsMenu adds the search action and copies each change of the query text
 * into ViewModel.SearchTerm.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.FloatingActionButton;
using Syletix.Mobile.Core;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew;
using Syletix.Mobile.Droid.Support.SwipeTouch;

namespace Syletix.Mobile.Droid.Views.Operational.ProductivityNew
{
    /// <summary>
    /// Hosted by the MainViewModel activity in its content_frame; the true argument adds the
    /// fragment to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class ProductivityNewListView : MvxFragment<ProductivityNewListViewModel>
    {

        private SearchView _searchView;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(inflater, container, savedInstanceState);

            // Without this, Android never calls OnCreateOptionsMenu, so the search action would
            // not appear.
            HasOptionsMenu = true;
            Activity.Title = Core.Localization.AppResources.ProductivityNews;
            // Inflated with a null root, so the view is not attached here; the framework attaches
            // the returned view.
            var view = this.BindingInflate(Resource.Layout.view_operational_productivitynew_list, null);

            var set = this.CreateBindingSet<ProductivityNewListView, ProductivityNewListViewModel>();

            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.flocallist_rvc_items)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.siteList_fab)).For("Click").To(vm => vm.NewWorkProductivityNewCommand);
            // Refreshing follows IsBusy, so the spinner stops when the view model finishes, and a
            // pull gesture runs ForceSynchronizationCommand.
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.siteListView_swipe)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.siteListView_swipe)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);
            // Bindings declared on the set take effect only once Apply runs.
            set.Apply();


            //Advance Swipe List item. (Changed style and added a dismiss action)
            bool OnSwipeLeftAction(IListItem item)
            {
                // The item is cast with as, so anything that is not a ProductivityNewListItem
                // reaches RemoveItemCommand as null.
                ViewModel.RemoveItemCommand.Execute(item as ProductivityNewListItem);
                return true;
            }

            void OnSwipeLeftSnackbarActionAction(IListItem item)
            {
                // Undo receives only the item's Id, not the item itself.
                ViewModel.UndoCommand.Execute(item.Id);
            }

            void OnSwipeLeftSnackbarDismissCallback(IListItem item)
            {
                // Registered as the snackbar dismiss callback, this passes the swiped item to
                // DeleteSwipedItemCommand.
                ViewModel.DeleteSwipedItemCommand.Execute(item as ProductivityNewListItem);
            }

            // The same refresh layout that the bindings use is passed to the swipe helper.
            var swipeRefreshLayout = view.FindViewById<MvvmCross.DroidX.MvxSwipeRefreshLayout>(Resource.Id.siteListView_swipe);

            var swipeOptions = new SwipeOptions<ProductivityNewListItem>
            {
                OnSwipeLeftBackgroundResourceId = Resource.Color.colorSwipeRed,
                OnSwipeLeftDrawableIconId = Resource.Drawable.ic_trash,
                OnSwipeLeft = OnSwipeLeftAction,
                OnSwipeLeftSnackbarAction = OnSwipeLeftSnackbarActionAction,
                OnSwipeLeftSnackbarDismissCallback = OnSwipeLeftSnackbarDismissCallback,
            };

            var rv = view.FindViewById<MvxRecyclerView>(Resource.Id.flocallist_rvc_items);
            // The helper is not kept in a field; once attached, the RecyclerView holds it.
            new ItemTouchHelper(new SwipeHelperCallback<ProductivityNewListItem>(swipeOptions, rv, swipeRefreshLayout)).AttachToRecyclerView(rv);

            // Casts the host to AppCompatActivity to show the up arrow in its support action bar.
            var toolbar = ((AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar;
            toolbar.SetHomeButtonEnabled(true);
            toolbar.SetDisplayHomeAsUpEnabled(true);
            toolbar.Show();

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.home_menu, menu);

            var searchItem = menu.FindItem(Resource.Id.homeMenu_action_search);
            View myCustomView = searchItem.ActionView;

            // JavaCast converts the Java action view into the AndroidX SearchView wrapper so that
            // its events can be handled.
            this._searchView = myCustomView.JavaCast<SearchView>();
            this._searchView.QueryTextChange += (sender, e) =>
            {
                // Runs on every keystroke, so the view model sees each partial query.
                ViewModel.SearchTerm = e.NewText;
            };

        }


        public override void OnResume()
        {
            base.OnResume();

        }



    }
}
