/*
 * Shows work request authorizations as a fragment in the main view's content frame. OnCreateView
 * inflates the layout and binds row taps and pull-to-refresh to the view model. It also wires
 * left-swipe deletion with an undo snackbar through an ItemTouchHelper, and enables the action
 * bar's up button. The host activity must be an AppCompatActivity, or the casts to it throw.
 * Setting HasOptionsMenu makes Android call OnCreateOptionsMenu later, which sends the search text
 * to the view model's SearchTerm.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syletix.Mobile.Droid.Support.SwipeTouch;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using AndroidX.AppCompat.Widget;
using static AndroidX.AppCompat.Widget.SearchView;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkRequest;
using Google.Android.Material.TextField;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Syletix.Mobile.Droid.Views.Operational.WorkRequest
{
    /// <summary>
    /// The third argument adds the fragment to the back stack, so going back returns to the
    /// previous content of content_frame.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class WorkRequestAuthorizationListView : MvxFragment<WorkRequestAuthorizationListViewModel>
    {
        /// <summary>
        /// Holds the search action view taken from the options menu. It stays null until
        /// OnCreateOptionsMenu runs.
        /// </summary>
        SearchView _searchView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Without this flag Android never calls OnCreateOptionsMenu, and the search box would
            // not appear.
            HasOptionsMenu = true;

            Activity.Title = AppResources.WorkRequestAuthorizations;

            // BindingInflate resolves any bindings declared in the layout against this fragment's
            // view model.
            var view = this.BindingInflate(Resource.Layout.view_work_request_authorization_list, null);

            var bindingSet = this.CreateBindingSet<WorkRequestAuthorizationListView, WorkRequestAuthorizationListViewModel>();

            // A row tap runs ItemSelectedCommand with that row's item as the parameter.
            bindingSet.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.matter_list)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
       
            // The spinner follows IsBusy, so it stops when the view model clears IsBusy. The pull
            // gesture itself runs ForceSynchronizationCommand.
            bindingSet.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.swipe_refresh)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            bindingSet.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.swipe_refresh)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);

            // None of the bindings above take effect until Apply is called, so it must follow
            // every Bind.
            bindingSet.Apply();

            // Only the left swipe is configured: a red delete background and icon, then removal,
            // with a snackbar offering undo.
            var listSwipeOptions = new SwipeOptions<WorkRequestListItem>
            {
                OnSwipeLeftBackgroundResourceId = Resource.Color.delete_background_color,
                OnSwipeLeftDrawableIconId = Resource.Drawable.vector_delete,
                OnSwipeLeft = (item) =>
                {
                    // Whatever RemoveItemCommand returns is handed back to the swipe callback.
                    return ViewModel.RemoveItemCommand(item);
                },
                OnSwipeLeftSnackbarAction = (item) =>
                {
                    // Undo passes only the item's Id, not the item itself.
                    ViewModel.UndoCommand.Execute(item.Id);
                },
                OnSwipeLeftSnackbarDismissCallback = (item) =>
                {
                    // When the snackbar goes away without an undo, the swiped item is passed whole
                    // to DeleteSwipedItemCommand.
                    ViewModel.DeleteSwipedItemCommand.Execute(item);
                },
            };

            var swipeToRefreshLayout = view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.swipe_refresh);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.matter_list);


            // ItemTouchHelper only sees swipes once it is attached to the recycler view.
            var itemTouchHelper = new ItemTouchHelper(new SwipeHelperCallback<WorkRequestListItem>(listSwipeOptions, recyclerView, swipeToRefreshLayout));
            itemTouchHelper.AttachToRecyclerView(recyclerView);

            ((global::AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((global::AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((global::AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.Show();

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.list, menu);

            var item = menu.FindItem(Resource.Id.mi_search);

            var view = item.ActionView;

            // ActionView is typed as a plain View wrapper. JavaCast rewraps the underlying Java
            // object as the AppCompat SearchView, which a C# cast may not do.
            _searchView = view.JavaCast<SearchView>();

            _searchView.QueryTextChange += (sender, e) =>
            {
                // Runs on every keystroke, so the view model receives each partial query. Clearing
                // the box sends an empty string.
                ViewModel.SearchTerm = e.NewText;
            };
        }

    }
}
