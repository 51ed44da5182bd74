/*
 * Shows the task-reminder list in the main screen's content frame, with pull-to-refresh and
 * search. The fragment's Initialized property is bound to the view model's Initialized. The
 * activity title is set from ViewModel.Title only when that value becomes true, so the title waits
 * until the view model signals that it is ready. Refresh state, the refresh command and search
 * text are wired in the same way as the other list screens.
 */
using Android.OS;
using Android.Views;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.FloatingActionButton;
using Syletix.Mobile.Core;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using Android.Runtime;

namespace Syletix.Mobile.Droid.Views.Operational.TaskReminder
{
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class TaskRemindersListView : MvxFragment<TaskRemindersListViewModel>
    {

        private SearchView _searchView;

        private bool _initialized;
        public bool Initialized
        {
            get { return _initialized; }
            // Only a true value updates the title; false is stored and nothing else happens.
            set
            {
                _initialized = value;
                if (value)
                {
                    Activity.Title = ViewModel.Title;
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Required so that Android calls OnCreateOptionsMenu and the search action appears.
            HasOptionsMenu = true;

            var view = this.BindingInflate(Resource.Layout.view_operational_taskreminder_list, null);

            var set = this.CreateBindingSet<TaskRemindersListView, TaskRemindersListViewModel>();

            // Binds this fragment itself as the target, so the setter above runs whenever the view
            // model changes Initialized.
            set.Bind(this).For(v => v.Initialized).To(vm => vm.Initialized);
            // Refreshing tracks IsBusy, and pulling down runs ForceSynchronizationCommand.
            set.Bind(view.FindViewById<MvvmCross.DroidX.MvxSwipeRefreshLayout>(Resource.Id.taskReminderFragment_rvc_visit)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            set.Bind(view.FindViewById<MvvmCross.DroidX.MvxSwipeRefreshLayout>(Resource.Id.taskReminderFragment_rvc_visit)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);
            set.Apply();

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

            // JavaCast wraps the menu's Java action view as an AndroidX SearchView.
            this._searchView = myCustomView.JavaCast<SearchView>();
            this._searchView.QueryTextChange += (sender, e) =>
            {
                // Every text change, including clearing the field, is pushed to the view model's
                // SearchTerm.
                ViewModel.SearchTerm = e.NewText;
            };

        }
    }
}
