/*
 * Displays the asset life sheet as a fragment inside the main view's root frame. Pull-to-refresh
 * follows IsBusy and runs a forced synchronization. Tapping a list item runs ItemSelectedCommand.
 * Binding the fragment's own AssetLabel property to Labels.Asset lets label changes update the
 * activity title. An options menu adds a Filter action that opens the filter through
 * FilterCommand.
 */
using Android.Content.PM;
using Android.Views;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.AssetLifeSheet;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Statistics.AssetLifeSheet
{
    /// <summary>
    /// Hosted in MainViewModel's activity inside commonrootframelayout; the final true adds the
    /// fragment transaction to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.commonrootframelayout, true)]
    public class AssetLifeSheetView : MvxFragment<AssetLifeSheetViewModel>
    {
        private string _assetLabel;

        public string AssetLabel
        {
            get => _assetLabel;
            // The incoming value is only stored; the title is always rebuilt from
            // ViewModel.Labels.Assets, formatted into AppResources.AssetLifeSheet.
            set
            {
                _assetLabel = value;
                Activity.Title = string.Format(AppResources.AssetLifeSheet, ViewModel.Labels.Assets);
            }
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            Android.Views.View view;

            view = this.BindingInflate(Resource.Layout.fragment_statistics_assetlifesheet, null);

            var set = this.CreateBindingSet<AssetLifeSheetView, AssetLifeSheetViewModel>();
            // The spinner shows while IsBusy is true, and a swipe gesture runs
            // ForceSynchronizationCommand.
            set.Bind(view.FindViewById<MvvmCross.DroidX.MvxSwipeRefreshLayout>(Resource.Id.swipeRefreshLayout)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            set.Bind(view.FindViewById<MvvmCross.DroidX.MvxSwipeRefreshLayout>(Resource.Id.swipeRefreshLayout)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.assetlifesheetlist)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            // Binding the fragment to itself makes the AssetLabel setter run each time
            // Labels.Asset changes, so the title tracks the current label.
            set.Bind(this).For(v => v.AssetLabel).To(vm => vm.Labels.Asset);
            set.Apply();

            // Needed for OnCreateOptionsMenu to be called. The casts below assume the host is an
            // AppCompatActivity with a support action bar, and the Up button is enabled there.
            HasOptionsMenu = true;
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.Show();

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_activity_statistics_assetlifesheet, menu);
            // The menu title comes from localized resources rather than from the menu XML.
            menu.FindItem(Resource.Id.actionFilter).SetTitle(AppResources.Filter);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.actionFilter:
                    ViewModel.FilterCommand.Execute();
                    break;
                default:
                    // Returning false for unhandled items lets the activity, for example, handle
                    // the Up button.
                    return false;
            }
            return true;
        }
    }
}
