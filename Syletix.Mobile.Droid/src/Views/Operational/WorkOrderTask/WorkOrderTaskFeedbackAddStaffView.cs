/*
 * Builds a dialog where the user picks a staff member, chooses an execution date, enters consumed
 * hours and minutes, and confirms or cancels, all bound to WorkOrderTaskFeedbackAddStaffViewModel.
 * OnCreateDialog inflates the layout into the view field and places it in an AlertDialog.
 * OnCreateView later binds that same view and returns it. Both methods share the view field, so
 * OnCreateView relies on OnCreateDialog running first, as the DialogFragment lifecycle does. The
 * staff and date rows open pickers through view model commands, and CanEdit switches both time
 * fields on or off together.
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
    /// Tells the MvvmCross presenter to show this fragment as a dialog when its view model is
    /// navigated to.
    /// </summary>
    [MvxDialogFragmentPresentation]
    public class WorkOrderTaskFeedbackAddStaffView : MvxDialogFragment<WorkOrderTaskFeedbackAddStaffViewModel>
    {
        /// <summary>
        /// Filled by OnCreateDialog; OnCreateView uses it, so it is null before OnCreateDialog
        /// runs.
        /// </summary>
        View view;
        Dialog dialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base return value is ignored; the layout bound here comes from the view field.
            base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<WorkOrderTaskFeedbackAddStaffView, WorkOrderTaskFeedbackAddStaffViewModel>();

            

            // With no For, the binding targets the TextView's default text. The Language converter
            // maps TextSource to the text for the key "Staff", so this title and the next label
            // read alike.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_feedback_staff_title_textview)).To(vm => vm.TextSource).WithConversion("Language", "Staff");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_value_textview)).To(vm => vm.TextSource).WithConversion("Language", "Staff");
            // Shows SelectedStaff.Description, so the label follows whichever staff member the
            // view model currently holds.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_feedback_staff_valueout_textview)).For(x => x.Text).To(vm => vm.SelectedStaff.Description);
            // Tapping anywhere on the staff row runs FindStaffCommand.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.addstaff_viewdialog_feedback_staff_container)).For("Click").To(vm => vm.FindStaffCommand);

            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_feedbackdate_title_textview)).To(vm => vm.TextSource).WithConversion("Language", "Feedback");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_executiondate_title_textview)).To(vm => vm.TextSource).WithConversion("Language", "ExecutionDate");
            // ExecutionDate is shown in an output label. It changes through
            // OnExecutionDatePickerCommand, which runs when the date row is tapped.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_executiondate_valueout_textview)).For(x => x.Text).To(vm => vm.ExecutionDate);
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.addstaff_viewdialog_executiondate_container_relativelayout)).For("Click").To(vm => vm.OnExecutionDatePickerCommand);

            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_hours_title_textview)).To(vm => vm.TextSource).WithConversion("Language", "InsumedTime");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_hours_valuein_edittext)).For(x => x.Hint).To(vm => vm.TextSource).WithConversion("Language", "Hours");
            // The hours edit text is looked up as a TextView, which works because EditText derives
            // from it. Its hint, its text and its Enabled state each have their own binding.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_hours_valuein_edittext)).For(x => x.Text).To(vm => vm.InsumedTimeHour);
            // Enabled follows CanEdit, and the minutes field below is bound the same way, so both
            // fields lock or unlock together.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_hours_valuein_edittext)).For(x => x.Enabled).To(vm => vm.CanEdit);

            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_minutes_title_textview)).For(x => x.Hint).To(vm => vm.TextSource).WithConversion("Language", "Minutes");
            // The minutes field's text is bound to InsumedTimeMinutes, alongside InsumedTimeHour
            // for the hours field.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_minutes_valuein_edittext)).For(x => x.Text).To(vm => vm.InsumedTimeMinutes);
            set.Bind(view.FindViewById<TextView>(Resource.Id.addstaff_viewdialog_minutes_valuein_edittext)).For(x => x.Enabled).To(vm => vm.CanEdit);

            set.Bind(view.FindViewById<Button>(Resource.Id.addstaff_viewdialog_ok_button)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Ok"); 
            // OK runs SaveCommand and Cancel runs Close; each button's label is localized
            // separately.
            set.Bind(view.FindViewById<Button>(Resource.Id.addstaff_viewdialog_ok_button)).For("Click").To(vm => vm.SaveCommand);
            
            set.Bind(view.FindViewById<Button>(Resource.Id.addstaff_viewdialog_cancel_button)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Cancel");
            set.Bind(view.FindViewById<Button>(Resource.Id.addstaff_viewdialog_cancel_button)).For("Click").To(vm => vm.Close);


            // The declared bindings only start working once Apply is called.
            set.Apply();
            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {

            // OnCreateDialog runs before OnCreateView, so the binding context must exist here
            // before BindingInflate can use it.
            this.EnsureBindingContextIsSet();

            // Inflated without a parent; the AlertDialog becomes its container.
            view = this.BindingInflate(Resource.Layout.view_workordertask_addstaff, null);

            // The AlertDialog uses the host Activity as context and holds the bound layout as its
            // custom view.
            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity).SetView(view).Create();

            
            return dialog;
        }

        
    }
}
