/*
 * Shows the asset life sheet filter as a dialog fragment with an asset picker, a date range and
 * OK/Cancel buttons. For a dialog fragment, OnCreateDialog runs before OnCreateView. It inflates
 * the content into the shared `view` field and wraps it in an AppCompat AlertDialog with a custom
 * title. OnCreateView then binds widgets inside that same `view` and returns it, so the field must
 * already be set when OnCreateView runs. The Labels setter also writes into `view`, so it can only
 * run after the dialog has been created.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels.AssetLifeSheet;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Localization;

namespace Syletix.Mobile.Droid.Views.Statistics.AssetLifeSheet
{
    [MvxDialogFragmentPresentationAttribute]
    public class AssetLifeSheetFilterView : MvxDialogFragment<AssetLifeSheetFilterViewModel>
    {
        /// <summary>
        /// Holds the inflated filter layout; it is set in OnCreateDialog and read by OnCreateView
        /// and the Labels setter.
        /// </summary>
        View view;
        private LabelConfigurationDto _labels;       
        public LabelConfigurationDto Labels
        {            
            get => _labels;
            // When the new value has a non-null Assets entry, the asset label is overwritten with
            // AppResources.AssetLifeSheet, formatted with the view model's Labels.Assets rather
            // than with the incoming value.
            set
            {
                _labels = value;
                if (_labels?.Assets != null)
                    view.FindViewById<TextView>(Resource.Id.assetLabel).Text = string.Format(AppResources.AssetLifeSheet, ViewModel.Labels.Assets);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            
            var set = this.CreateBindingSet<AssetLifeSheetFilterView, AssetLifeSheetFilterViewModel>();
            
            // Gives the asset label its initial "Entity" text; the Labels setter can later replace
            // it with the formatted asset-life-sheet text.
            set.Bind(view.FindViewById<TextView>(Resource.Id.assetLabel)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "Entity");
            set.Bind(view.FindViewById<TextView>(Resource.Id.emptyAssetLabel)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "Entity");
            // Tapping anywhere in the asset container runs FindAssetCommand to choose an asset.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.assetcontainer)).For("Click").To(vm => vm.FindAssetCommand);

            // Shows the description of the asset chosen through FindAssetCommand.
            set.Bind(view.FindViewById<TextView>(Resource.Id.Assetdescription)).For(x => x.Text).To(vm => vm.SelectedAsset.Description);
            set.Bind(view.FindViewById<TextView>(Resource.Id.AssetRemoveviewlabel)).For(x => x.Text).To(vm => vm.Labels.Asset);

            // The whole date range section is shown or hidden by ShowDateRange.
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.daterangecontainer)).For("Visibility").To(vm => vm.ShowDateRange).WithConversion("Visibility");

            set.Bind(view.FindViewById<TextView>(Resource.Id.rangeLabel)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "DateRange");
            set.Bind(view.FindViewById<TextView>(Resource.Id.dateFromLabel)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "DateFrom");
            set.Bind(view.FindViewById<TextView>(Resource.Id.dateFromEditText)).For(x => x.Text).To(vm => vm.DateFrom);
            // The date fields only display text; tapping their containers opens the pickers
            // through the view-model commands, which then update DateFrom or DateTo.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.dateFromLayout)).For("Click").To(vm => vm.OnDateFromPickerCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.dateToLabel)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "DateTo");
            set.Bind(view.FindViewById<TextView>(Resource.Id.dateToEditText)).For(x => x.Text).To(vm => vm.DateTo);
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.dateToLayout)).For("Click").To(vm => vm.OnDateToPickerCommand);

            set.Bind(view.FindViewById<Button>(Resource.Id.btnok)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Ok");
            // OK runs SaveCommand; Cancel below runs the view model's Close command. The dialog
            // does not dismiss itself directly.
            set.Bind(view.FindViewById<Button>(Resource.Id.btnok)).For("Click").To(vm => vm.SaveCommand);
            set.Bind(view.FindViewById<Button>(Resource.Id.btncancel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Cancel");
            set.Bind(view.FindViewById<Button>(Resource.Id.btncancel)).For("Click").To(vm => vm.Close);

            set.Apply();

            return view;
        }        

        public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The binding context must exist before BindingInflate, or the bindings declared in
            // the inflated layouts would have no data source.
            this.EnsureBindingContextIsSet();

            // Passing null as the root inflates the layout unattached, ready to be handed to the
            // AlertDialog builder.
            view = this.BindingInflate(Resource.Layout.fragment_statistics_assetlifesheet_filterview, null);
            
            var titleView = this.BindingInflate(Resource.Layout.view_alertdialog_title, null);
            // The title is set once from the current culture with "..." appended; unlike the body
            // text, it is not bound.
            titleView.FindViewById<TextView>(Resource.Id.titleview_title).Text = AppResources.Filter + "...";            

            // Built on the hosting Activity, so the dialog uses that activity's AppCompat theme.
            var dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetCustomTitle(titleView)
                .SetView(view)
                .Create();
            
            return dialog;
        }
    }
}
