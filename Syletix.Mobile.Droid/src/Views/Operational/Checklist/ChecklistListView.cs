using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Syletix.Mobile.Droid.Views.Operational.Checklist
{
    /// <summary>
    /// Placed in the main activity's content frame: the checklists, with search, pull to
    /// synchronize and a QR filter by asset.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class ChecklistListView : MvxFragment<ChecklistListViewModel>
    {
        SearchView _searchView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            HasOptionsMenu = true;

            Activity.Title = AppResources.Checklists;

            var view = this.BindingInflate(Resource.Layout.ChecklistListView, null);

            var set = this.CreateBindingSet<ChecklistListView, ChecklistListViewModel>();
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.checklistList_list)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.checklistList_swipe_refresh)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.checklistList_swipe_refresh)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);
            set.Apply();

            // The scanner covers this screen; ScanningQR keeps the list from reloading, and
            // dropping the scanned filter, when it shows again.
            view.FindViewById<FloatingActionButton>(Resource.Id.checklistList_fab_scan).Click += (sender, e) =>
            {
                ViewModel.ScanningQR = true;
                ViewModel.ScanQRCommand.Execute();
            };

            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.list, menu);

            // ActionView is a Java object; JavaCast gives the managed SearchView.
            _searchView = menu.FindItem(Resource.Id.mi_search).ActionView.JavaCast<SearchView>();
            _searchView.QueryTextChange += (sender, e) =>
            {
                ViewModel.SearchTerm = e.NewText;
            };
        }
    }
}
