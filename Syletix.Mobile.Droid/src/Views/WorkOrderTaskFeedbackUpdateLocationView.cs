/*
 * Shows an MvvmCross dialog for updating the location of a work order task, built as an AppCompat
 * alert dialog with a custom header. OnCreateDialog sets the binding context and inflates the
 * content into the shared view field. OnCreateView then binds that same view to the view model:
 * localized texts, the selected layout path, a click that runs FindLayout, and OK and Cancel
 * buttons bound to SaveCommand and Close.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Presenters.Attributes;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using AndroidX.AppCompat.App;

namespace Syletix.Mobile.Droid.Views
{
    [MvxDialogFragmentPresentation]
    public class WorkOrderTaskFeedbackUpdateLocationView : MvxDialogFragment<WorkOrderTaskFeedbackUpdateLocationViewModel>
    {
        /// <summary>
        /// Written in OnCreateDialog and read in OnCreateView, so it is shared state between the
        /// two.
        /// </summary>
        View view;

		/// <summary>
		/// Relies on OnCreateDialog having already filled the view field, since nothing is inflated
		/// here.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var bindingSet = this.CreateBindingSet<WorkOrderTaskFeedbackUpdateLocationView, WorkOrderTaskFeedbackUpdateLocationViewModel>();


            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.text)).To(vm => vm.TextSource).WithConversion("Language", "UpdateGeolocalization");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.txtInfoText)).To(vm => vm.UpdateLayoutLabel);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.txtLayout)).To(vm => vm.Labels.Layout);
            // Binds a nested path, so the text follows the Path of whatever SelectedLayout is
            // currently set on the view model.
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.txtLayoutValue)).For(x => x.Text).To(vm => vm.SelectedLayout.Path);
            // Tapping anywhere on the layout row runs FindLayout to choose a layout.
            bindingSet.Bind(view.FindViewById<RelativeLayout>(Resource.Id.layoutSelectLayout)).For("Click").To(vm => vm.FindLayout);
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.btnOk)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Ok");
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.btnOk)).For("Click").To(vm => vm.SaveCommand);
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.btnCancel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Cancel");
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.btnCancel)).For("Click").To(vm => vm.Close);


            bindingSet.Apply();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The binding context must exist before BindingInflate below.
            this.EnsureBindingContextIsSet();
            view = this.BindingInflate(Resource.Layout.WorkOrderTaskFeedbackUpdateLocationView, null);
            // The header is inflated separately, and its title is set directly from AppResources
            // rather than bound.
            View headerView = this.BindingInflate(Resource.Layout.HeaderDialog, null);
            TextView txtTitle = headerView.FindViewById <TextView>(Resource.Id.txtHeaderDialogTitle);
            txtTitle.Text = AppResources.Location;
            // The dialog takes the header as its title and the shared view field as its body, so
            // both are built before OnCreateView adds the bindings.
            Dialog dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                                           .SetCustomTitle(headerView)
                                           .SetView(view)
                                           .Create();
            return dialog;
        }




    }
}
