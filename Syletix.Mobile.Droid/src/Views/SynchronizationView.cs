using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views
{
    /// <summary>
    /// Synchronization tab, in the same host frame as HomeView and AccountView: the state of each
    /// area (a tap on one with errors shows them), pull to synchronize everything, and the
    /// online / offline switch.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class SynchronizationView : MvxFragment<SynchronizationViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.SynchronizationView, null);

            // The view model has no text source, so the label is set here.
            view.FindViewById<CheckBox>(Resource.Id.sync_chk_online).Text = AppResources.OnlineMode;

            var set = this.CreateBindingSet<SynchronizationView, SynchronizationViewModel>();
            // The box only shows the mode; a tap on the row asks before switching it.
            set.Bind(view.FindViewById<CheckBox>(Resource.Id.sync_chk_online)).For(v => v.Checked).To(vm => vm.OnlineMode);
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.sync_layout_mode)).For("Click").To(vm => vm.ToggleAirplaneMode);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.sync_swipe_refresh)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.sync_swipe_refresh)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.sync_list)).For(v => v.ItemClick).To(vm => vm.ItemSelectedCommand);
            set.Apply();

            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(false);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(false);
            ((AppCompatActivity)Activity).SupportActionBar.Hide();

            return view;
        }
    }
}
