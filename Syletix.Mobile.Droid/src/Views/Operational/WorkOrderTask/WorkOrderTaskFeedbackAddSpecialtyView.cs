/*
 * Builds a dialog where the user picks a specialty, sees its amount, enters expected hours and
 * minutes, and confirms or cancels, all bound to WorkOrderTaskFeedbackAddSpecialtyViewModel.
 * OnCreateDialog inflates the layout into the view field and wraps it in an AlertDialog.
 * OnCreateView then wires that same view's labels, inputs and buttons to the view model and
 * returns it. The two methods share the view field, so OnCreateView depends on OnCreateDialog
 * having run first, which is the order the DialogFragment lifecycle calls them in. Label text
 * comes from TextSource through the Language converter, and the buttons and the specialty row run
 * view model commands.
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
    public class WorkOrderTaskFeedbackAddSpecialtyView : MvxDialogFragment<WorkOrderTaskFeedbackAddSpecialtyViewModel>
    {

        /// <summary>
        /// Set in OnCreateDialog and read in OnCreateView, so it stays null until OnCreateDialog
        /// has run.
        /// </summary>
        View view;
        Dialog dialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the view returned below is the one already inflated in
            // OnCreateDialog.
            base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<WorkOrderTaskFeedbackAddSpecialtyView, WorkOrderTaskFeedbackAddSpecialtyViewModel>();

           
            // Bindings without For target the TextView's default text property. The Language
            // converter turns TextSource into the text for the key passed as its parameter, here
            // "Specialty", so this title and the next label show the same word.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_feedback_specialty_title_textview)).To(vm => vm.TextSource).WithConversion("Language", "Specialty");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_value_textview)).To(vm => vm.TextSource).WithConversion("Language", "Specialty");
            // Follows the path SelectedSpecialty.Description, so the label shows the description
            // of whichever specialty the view model holds.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_feedback_specialty_valueout_textview)).For(x => x.Text).To(vm => vm.SelectedSpecialty.Description);
            // The whole RelativeLayout row acts as the tap target that runs FindSpecialtyCommand,
            // not a separate button.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.addspecialty_viewdialog_feedback_specialty_container)).For("Click").To(vm => vm.FindSpecialtyCommand);

            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_feedbackdate_title_textview)).To(vm => vm.TextSource).WithConversion("Language", "Feedback");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_amount_title_textview)).To(vm => vm.TextSource).WithConversion("Language", "Quantity");
            // Amount is shown in an output text view, so it is not entered in this dialog.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_amount_valueout_textview)).For(x => x.Text).To(vm => vm.Amount);

            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_expectedtime_title_textview)).To(vm => vm.TextSource).WithConversion("Language", "ExpectedTime");
            // The hours field is fetched as TextView because EditText derives from it. Its hint
            // and its text are bound separately: the hint gets the localized "Hours" and the text
            // gets ExpectedTimeHour.
            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_expectedhours_valuein_edittext)).For(x => x.Hint).To(vm => vm.TextSource).WithConversion("Language", "Hours");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_expectedhours_valuein_edittext)).For(x => x.Text).To(vm => vm.ExpectedTimeHour);

            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_expectedminutes_valuein_edittext)).For(x => x.Hint).To(vm => vm.TextSource).WithConversion("Language", "Minutes");
            set.Bind(view.FindViewById<TextView>(Resource.Id.addspecialty_viewdialog_expectedminutes_valuein_edittext)).For(x => x.Text).To(vm => vm.ExpectedTimeMinutes);

            set.Bind(view.FindViewById<Button>(Resource.Id.addspecialty_viewdialog_ok_button)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Ok");
            // Each button's label and its click are bound separately: OK runs SaveCommand, and
            // Cancel below runs Close.
            set.Bind(view.FindViewById<Button>(Resource.Id.addspecialty_viewdialog_ok_button)).For("Click").To(vm => vm.SaveCommand);

            set.Bind(view.FindViewById<Button>(Resource.Id.addspecialty_viewdialog_cancel_button)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Cancel");
            set.Bind(view.FindViewById<Button>(Resource.Id.addspecialty_viewdialog_cancel_button)).For("Click").To(vm => vm.Close);




            // None of the bindings declared on the set take effect until Apply is called.
            set.Apply();
            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {

            // BindingInflate needs a binding context, and OnCreateDialog runs before OnCreateView,
            // so the context is made sure of here first.
            this.EnsureBindingContextIsSet();

            // Inflated with a null root, so the view is unattached until the AlertDialog takes it
            // as its content.
            view = this.BindingInflate(Resource.Layout.view_workordertask_addspecialty, null);

            // The dialog is built with the host Activity as its context and holds the bound layout
            // as its only custom view.
            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity).SetView(view).Create();


            return dialog;
        }

     

    }
}
