/*
 * Builds a dialog where the user picks a tool, enters a quantity and confirms or cancels, bound to
 * WorkOrderTaskFeedbackAddToolViewModel. OnCreateDialog inflates the layout into the view field
 * and wraps it in an AlertDialog. OnCreateView binds that view and returns it, so it needs
 * OnCreateDialog to have run first, which the DialogFragment lifecycle ensures. Every label is
 * localized through the Language converter on TextSource.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
    /// <summary>
    /// The MvvmCross presenter shows this fragment as a dialog when its view model is navigated to.
    /// </summary>
    [MvxDialogFragmentPresentation]
    public class WorkOrderTaskFeedbackAddToolView : MvxDialogFragment<WorkOrderTaskFeedbackAddToolViewModel>
    {

        /// <summary>
        /// Holds the layout inflated in OnCreateDialog; it is null until that method runs.
        /// </summary>
        View view;
        Dialog dialog;

        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is dropped; the view field from OnCreateDialog is bound and returned
            // instead.
            base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<WorkOrderTaskFeedbackAddToolView, WorkOrderTaskFeedbackAddToolViewModel>();

      
            // Both this label and the title below get the localized "Tool" text.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addtool_viewdialog_value_title_textview)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "Tool");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addtool_viewdialog_titulo_textview)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "Tool");
            // The tool's name comes from SelectedSupply.Description, so the label follows
            // whichever supply the view model holds.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addtool_viewdialog_valueout_textview)).For(x => x.Text).To(vm => vm.SelectedSupply.Description);
            // Clicks on the RelativeLayout with the rootview id run FindSupplyCommand. Children
            // that handle their own clicks, such as the buttons, keep those taps.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.addtool_viewdialog_rootview)).For("Click").To(vm => vm.FindSupplyCommand);
            
            set.Bind(view.FindViewById<TextView>(Resource.Id.addtool_viewdialog_feedbackdate_title_textview)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "Feedback");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addtool_viewdialog_amount_title_textview)).For(x => x.Text).To(vm => vm.TextSource).WithConversion("Language", "Quantity");
            // Unlike the specialty dialog's read-only amount, the quantity here is typed into an
            // edit text bound to Necessary.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addtool_viewdialog_amount_valuein_edittext)).For(x => x.Text).To(vm => vm.Necessary);

            set.Bind(view.FindViewById<Button>(Resource.Id.addtool_viewdialog_ok_button)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Ok");
            set.Bind(view.FindViewById<Button>(Resource.Id.addtool_viewdialog_ok_button)).For("Click").To(vm => vm.SaveCommand);

            set.Bind(view.FindViewById<Button>(Resource.Id.addtool_viewdialog_cancel_button)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Cancel");
            set.Bind(view.FindViewById<Button>(Resource.Id.addtool_viewdialog_cancel_button)).For("Click").To(vm => vm.Close);



            // Bindings on the set only take effect once Apply runs.
            set.Apply();
            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {

            // BindingInflate needs the binding context, and this method runs before OnCreateView.
            this.EnsureBindingContextIsSet();

            // No parent is given, so the AlertDialog becomes the inflated view's container.
            view = this.BindingInflate(Resource.Layout.view_workordertask_addtool, null);

            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity).SetView(view).Create();
           

            return dialog;
        }

       
    }
}
