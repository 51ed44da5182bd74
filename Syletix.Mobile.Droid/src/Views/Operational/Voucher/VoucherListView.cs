using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Syletix.Mobile.Droid.Views.Operational.Voucher
{
    /// <summary>
    /// Placed in the main activity's content frame: the vouchers to authorize, with search and
    /// pull to synchronize. A tap opens the voucher's report.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class VoucherListView : MvxFragment<VoucherListViewModel>
    {
        SearchView _searchView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            HasOptionsMenu = true;

            Activity.Title = AppResources.Vouchers;

            var view = this.BindingInflate(Resource.Layout.VoucherListView, null);

            var set = this.CreateBindingSet<VoucherListView, VoucherListViewModel>();
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.voucherList_list)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.voucherList_swipe_refresh)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.voucherList_swipe_refresh)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);
            set.Apply();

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
