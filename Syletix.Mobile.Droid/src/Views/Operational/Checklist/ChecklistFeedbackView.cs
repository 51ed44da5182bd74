using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.Checklist
{
    /// <summary>
    /// Dialog with the feedback of one checklist task: done or canceled, measurement, answers,
    /// details and consumed supplies. Inflated in OnCreateDialog and bound in OnCreateView.
    /// </summary>
    [MvxDialogFragmentPresentation]
    public class ChecklistFeedbackView : MvxDialogFragment<ChecklistFeedbackViewModel>
    {
        View view;

        /// <summary>
        /// Relies on OnCreateDialog having run first, because view is only assigned there.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<ChecklistFeedbackView, ChecklistFeedbackViewModel>();
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_txt_task)).To(vm => vm.TaskDescription);
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_txt_task_details)).To(vm => vm.TaskDetails);
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_txt_task_details)).For("Visibility").To(vm => vm.ShowTaskDetails).WithConversion("Visibility");

            set.Bind(view.FindViewById<RadioGroup>(Resource.Id.checklistFeedback_group_state)).For("Visibility").To(vm => vm.ShowRealizationState).WithConversion("Visibility");
            set.Bind(view.FindViewById<RadioButton>(Resource.Id.checklistFeedback_rdb_realized)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Realized");
            set.Bind(view.FindViewById<RadioButton>(Resource.Id.checklistFeedback_rdb_realized)).For(v => v.Enabled).To(vm => vm.Enabled);
            set.Bind(view.FindViewById<RadioButton>(Resource.Id.checklistFeedback_rdb_canceled)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Canceled");
            set.Bind(view.FindViewById<RadioButton>(Resource.Id.checklistFeedback_rdb_canceled)).For(v => v.Enabled).To(vm => vm.Enabled);

            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.checklistFeedback_layout_measurement)).For("Visibility").To(vm => vm.ShowMeasurementValue).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_lbl_measurement)).To(vm => vm.TextSource).WithConversion("Language", "MeasurementValue");
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_txt_unit)).To(vm => vm.MeasurementUnit);
            set.Bind(view.FindViewById<EditText>(Resource.Id.checklistFeedback_edt_measurement)).For(v => v.Text).To(vm => vm.MeasurementValue);
            set.Bind(view.FindViewById<EditText>(Resource.Id.checklistFeedback_edt_measurement)).For(v => v.Enabled).To(vm => vm.Enabled);

            // The answers row opens the finder with the task's answers.
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.checklistFeedback_layout_answers)).For("Visibility").To(vm => vm.ShowAnswers).WithConversion("Visibility");
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.checklistFeedback_layout_answers)).For("Click").To(vm => vm.FindAnswersCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_lbl_answers)).To(vm => vm.TextSource).WithConversion("Language", "Answers");
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_txt_answers)).For(v => v.Text).To(vm => vm.SelectedAnswers).WithConversion("SplitListToString");

            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_lbl_details)).To(vm => vm.TextSource).WithConversion("Language", "Details");
            set.Bind(view.FindViewById<EditText>(Resource.Id.checklistFeedback_edt_details)).To(vm => vm.Details);
            set.Bind(view.FindViewById<EditText>(Resource.Id.checklistFeedback_edt_details)).For(v => v.Enabled).To(vm => vm.Enabled);

            // A tap on a supply edits what was consumed.
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.checklistFeedback_layout_supplies)).For("Visibility").To(vm => vm.ShowSupplies).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistFeedback_lbl_supplies)).To(vm => vm.TextSource).WithConversion("Language", "Supplies");
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.checklistFeedback_list_supplies)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);

            set.Bind(view.FindViewById<Button>(Resource.Id.checklistFeedback_btn_save)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Save");
            set.Bind(view.FindViewById<Button>(Resource.Id.checklistFeedback_btn_save)).For("Click").To(vm => vm.SaveCommand);
            set.Bind(view.FindViewById<Button>(Resource.Id.checklistFeedback_btn_close)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Cancel");
            set.Bind(view.FindViewById<Button>(Resource.Id.checklistFeedback_btn_close)).For("Click").To(vm => vm.Close);
            set.Apply();

            // StateChanged is the index of the chosen state: 0 done, 1 canceled.
            var realized = view.FindViewById<RadioButton>(Resource.Id.checklistFeedback_rdb_realized);
            var canceled = view.FindViewById<RadioButton>(Resource.Id.checklistFeedback_rdb_canceled);
            realized.Checked = ViewModel.StateChanged == 0;
            canceled.Checked = ViewModel.StateChanged == 1;
            realized.Click += (sender, e) => ViewModel.StateChanged = 0;
            canceled.Click += (sender, e) => ViewModel.StateChanged = 1;

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet();

            // The dialog supplies the parent, hence null; OnCreateView returns this same view.
            view = this.BindingInflate(Resource.Layout.ChecklistFeedbackView, null);

            return new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetView(view)
                .Create();
        }
    }
}
