using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrder
{
    /// <summary>
    /// Placed in the main activity's content frame: the work orders, with search, pull to
    /// synchronize, the filter and a QR filter by asset.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class WorkOrderListView : MvxFragment<WorkOrderListViewModel>
    {
        SearchView _searchView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            HasOptionsMenu = true;

            Activity.Title = AppResources.WorkOrders;

            var view = this.BindingInflate(Resource.Layout.WorkOrderListView, null);

            var set = this.CreateBindingSet<WorkOrderListView, WorkOrderListViewModel>();
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.workOrderList_list)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.workOrderList_fab_filter)).For("Click").To(vm => vm.FilterWorkOrderCommand);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.workOrderList_swipe_refresh)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.workOrderList_swipe_refresh)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);
            set.Apply();

            // The scanner covers this screen; ScanningQR keeps the list from reloading, and
            // dropping the scanned filter, when it shows again.
            view.FindViewById<FloatingActionButton>(Resource.Id.workOrderList_fab_scan).Click += (sender, e) =>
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
