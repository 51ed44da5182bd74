/*
 * Shows the details tab of a work order task's feedback screen and connects its many rows, labels,
 * inputs and buttons to the view model through one MvvmCross binding set. OnCreateView inflates
 * the layout, registers every binding, applies them together and turns on the up button in the
 * action bar. Because HasOptionsMenu is set there, Android later calls OnCreateOptionsMenu, which
 * keeps the save menu item in a field. Whichever happens last, the menu being created or
 * Initialized being set to true, decides the save item's visibility from ViewModel.CanEdit, and
 * tapping the item runs the view model's save command.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using System.Windows.Input;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
    /// <summary>
    /// Presents this fragment as one tab in the tab_layout and viewpager of the activity that hosts
    /// WorkOrderTaskFeedbackRootViewModel; the empty Title gives the tab no text from this
    /// attribute.
    /// </summary>
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewpager, Title = "", ActivityHostViewModelType = typeof(WorkOrderTaskFeedbackRootViewModel))]
    public class WorkOrderTaskFeedbackDetailsView : MvxFragment<WorkOrderTaskFeedbackDetailsViewModel>
    {
        /// <summary>
        /// Save action from the toolbar menu; it stays null until OnCreateOptionsMenu has run,
        /// which is why the Initialized setter reaches it with a null-conditional call.
        /// </summary>
        IMenuItem _saveButton;

        /// <summary>
        /// Backing field for Initialized; it is only set through the property, so the save-button
        /// side effect is never skipped.
        /// </summary>
        bool _initialized;
        /// <summary>
        /// Setting this to true after the menu exists is the second route to showing the save item:
        /// OnCreateOptionsMenu handles the case where the view model is ready first, and this
        /// setter handles the case where the menu is ready first.
        /// </summary>
        public bool Initialized
        {
            get => _initialized;
            set
            {
                _initialized = value;
                // Only a true value touches the button; setting false leaves its current
                // visibility as it was rather than hiding it.
                if (value)
                {
                    _saveButton?.SetVisible(ViewModel.CanEdit);
                }
            }
        }

        /// <summary>
        /// Builds the view once per view creation; every binding below is attached to views of this
        /// inflated layout, so the ids used must exist in workordertask_feedback_details or
        /// FindViewById returns null for them.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The base result is ignored because this method returns its own inflated view.
            base.OnCreateView(inflater, container, savedInstanceState);
            // Without this flag Android does not call OnCreateOptionsMenu for the fragment, and
            // the save item would never be created or stored.
            HasOptionsMenu = true;

            // BindingInflate creates the layout with MvvmCross binding support against this
            // fragment's ViewModel; a null parent means the layout is not attached to the
            // container here.
            var view = this.BindingInflate(Resource.Layout.workordertask_feedback_details, null);

            // All bindings are collected in this set and only take effect together when Apply is
            // called at the end.
            var set = this.CreateBindingSet<WorkOrderTaskFeedbackDetailsView, WorkOrderTaskFeedbackDetailsViewModel>();

            // The three task-detail blocks share the ShowTaskDetails flag, so they always appear
            // or hide together; the "Visibility" converter turns the flag into an Android
            // visibility.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_task_details)).For("Visibility").To(vm => vm.ShowTaskDetails).WithConversion("Visibility");
            set.Bind(view.FindViewById<View>(Resource.Id.div_task_details)).For("Visibility").To(vm => vm.ShowTaskDetails).WithConversion("Visibility");
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.ll_task_details)).For("Visibility").To(vm => vm.ShowTaskDetails).WithConversion("Visibility");
            // No target property is named, so the TextView's default binding target receives the
            // text; the "Language" converter looks up the key given as parameter, here "Detail",
            // in TextSource.
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_title)).To(vm => vm.TextSource).WithConversion("Language", "Detail");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_task)).For(v => v.Text).To(vm => vm.Labels.Task);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_asset)).For(v => v.Text).To(vm => vm.Asset);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_part)).For(v => v.Text).To(vm => vm.Part);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_traceable)).For(v => v.Text).To(vm => vm.Traceable);
            // The traceable label is bound twice, once for its text and once for whether it shows
            // at all.
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_traceable)).For("Visibility").To(vm => vm.ShowTraceable).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_task_data)).For(v => v.Text).To(vm => vm.Task);
            // Request sender and observation rows both depend on ShowRequest, so one flag controls
            // the whole request section.
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_petitioner_request)).To(vm => vm.TextSource).WithConversion("Language", "Petitioner");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_petitioner_request)).For("Visibility").To(vm => vm.ShowRequest).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_petitioner_request)).For(v => v.Text).To(vm => vm.Petitioner);
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_request_observations)).For("Visibility").To(vm => vm.ShowRequest).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_request_observations)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "WorkRequestObservations");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_request_observations)).For(v => v.Text).To(vm => vm.RequestDetails);
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_activity_to_date)).For("Visibility").To(vm => vm.ShowActivityToDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_activity_to_date_observations)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "ActivityToDateObservations");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_activity_to_date_observations)).For(v => v.Text).To(vm => vm.ActivityToDateDetails);
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_layout)).For("Visibility").To(vm => vm.ShowLayout).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_layout_title)).For(v => v.Text).To(vm => vm.Layout);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_layout)).For(v => v.Text).To(vm => vm.Labels.Layout);
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.ll_task_state)).For("Visibility").To(vm => vm.ShowTaskState).WithConversion("Visibility");
            set.Bind(view.FindViewById<View>(Resource.Id.div_task_state)).For("Visibility").To(vm => vm.ShowTaskState).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_title_date)).To(vm => vm.TextSource).WithConversion("Language", "TaskDates");
            set.Bind(view.FindViewById<View>(Resource.Id.div_task_dates)).For("Visibility").To(vm => vm.ShowTaskDetails).WithConversion("Visibility");
            // This divider follows its own flag, ShowTaskDetailsNegated, while div_task_dates
            // follows ShowTaskDetails, so each of the two dividers is shown independently
            // according to its flag.
            set.Bind(view.FindViewById<View>(Resource.Id.div_task_dates_neg)).For("Visibility").To(vm => vm.ShowTaskDetailsNegated).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_expected_date)).To(vm => vm.TextSource).WithConversion("Language", "ExpectedDate");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_expected_date)).For(v => v.Text).To(vm => vm.ExpectedDate);
            // The expected-date label and its row both use ShowExpectedDate, so the label is
            // hidden along with its row.
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_expected_date)).For("Visibility").To(vm => vm.ShowExpectedDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_expected_date)).For("Visibility").To(vm => vm.ShowExpectedDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_planned_date)).For("Visibility").To(vm => vm.ShowPlannedDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_planned_date)).To(vm => vm.TextSource).WithConversion("Language", "PlannedDate");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_planned_rested_date)).For(v => v.Text).To(vm => vm.PlannedDate);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_planned_rested_date)).For("Visibility").To(vm => vm.ShowPlannedDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_realization_date)).To(vm => vm.TextSource).WithConversion("Language", "RealizationDate");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_realization_date)).For(v => v.Text).To(vm => vm.RealizationDateDate);
            // Tapping the realization date row runs the date picker command; the hour row below
            // does the same for the time picker.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_realization_date)).For("Click").To(vm => vm.OnRealizationDatePickerCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_realization_hour)).To(vm => vm.TextSource).WithConversion("Language", "RealizationHour");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_realization_hour)).For(v => v.Text).To(vm => vm.RealizationDateTime);
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_realization_hour)).For("Click").To(vm => vm.OnRealizationTimePickerCommand);
            // Date and hour labels share EnableRealizationDate, so they are enabled or disabled as
            // a pair.
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_realization_date)).For(v => v.Enabled).To(vm => vm.EnableRealizationDate);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_realization_hour)).For(v => v.Enabled).To(vm => vm.EnableRealizationDate);
            // ShowRealizationDate controls the date row, the hour row, their divider and, further
            // down, the div_value and div_task_values dividers.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_realization_date)).For("Visibility").To(vm => vm.ShowRealizationDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_realization_hour )).For("Visibility").To(vm => vm.ShowRealizationDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<View>(Resource.Id.div_task_dates_realization)).For("Visibility").To(vm => vm.ShowRealizationDate).WithConversion("Visibility");
            // Both the line-stop container and its inner block follow ShowAssetStop; the text
            // itself comes from AssetStopLabel.
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.rl_linea_stop)).For("Visibility").To(vm => vm.ShowAssetStop).WithConversion("Visibility");
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.ll_task_linea_stop)).For("Visibility").To(vm => vm.ShowAssetStop).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_linea_stop)).For(v => v.Text).To(vm => vm.AssetStopLabel);
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_title_values)).To(vm => vm.TextSource).WithConversion("Language", "Values");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_insumed_time)).To(vm => vm.TextSource).WithConversion("Language", "InsumedTime");
            // This divider follows ShowMeasurementValue, the same flag as the measurement row, not
            // the insumed-time fields next to it.
            set.Bind(view.FindViewById<View>(Resource.Id.div_has_number)).For("Visibility").To(vm => vm.ShowMeasurementValue).WithConversion("Visibility");
            // Hours and minutes fields take their hint from localized text and their value from
            // InsumedTimeHours and InsumedTimeMinutes; EnableInsumedTime enables or disables both.
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_hours)).For(x=> x.Hint).To(vm => vm.TextSource).WithConversion("Language", "Hours");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_hours)).For(v => v.Text).To(vm => vm.InsumedTimeHours);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_hours)).For(v => v.Enabled).To(vm => vm.EnableInsumedTime);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_minutes)).For(x=> x.Hint).To(vm => vm.TextSource).WithConversion("Language", "Minutes");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_minutes)).For(v => v.Text).To(vm => vm.InsumedTimeMinutes);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_minutes)).For(v => v.Enabled).To(vm => vm.EnableInsumedTime);
            set.Bind(view.FindViewById<View>(Resource.Id.div_value)).For("Visibility").To(vm => vm.ShowRealizationDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<View>(Resource.Id.div_task_values)).For("Visibility").To(vm => vm.ShowRealizationDate).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_measurement_value)).To(vm => vm.TextSource).WithConversion("Language", "MeasurementValue");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_task_measurement)).For("Visibility").To(vm => vm.ShowMeasurementValue).WithConversion("Visibility");
            // The measurement value, labor cost, supply cost and details inputs are all enabled by
            // CanEdit, the same flag that decides whether the save action is visible.
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_measurement_value)).For(v => v.Text).To(vm => vm.MeasurementValue);
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_measurement_value)).For(v => v.Enabled).To(vm => vm.CanEdit);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_measurement_unit)).For(v => v.Text).To(vm => vm.MeasurementUnit);
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_failure_cause_and_answer)).To(vm => vm.TextSource).WithConversion("Language", "FailureCauseAndAnswer");
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.ll_failure_answer)).For("Visibility").To(vm => vm.ShowFailureAnswer).WithConversion("Visibility");
            // The failure divider follows ShowAnswers and the answer divider follows
            // ShowFailureAnswer, so each divider appears with the flag it is bound to rather than
            // with its neighbouring row.
            set.Bind(view.FindViewById<View>(Resource.Id.div_has_number_failure)).For("Visibility").To(vm => vm.ShowAnswers).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_failure)).To(vm => vm.TextSource).WithConversion("Language", "Failure");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_select_failure)).For("Visibility").To(vm => vm.ShowFailure).WithConversion("Visibility");
            // Tapping the failure row runs FindFailureCommand; the label shows the Description of
            // SelectedFailure through a nested binding path.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_select_failure)).For("Click").To(vm => vm.FindFailureCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_selected_failure)).For(v => v.Text).To(vm => vm.SelectedFailure.Description);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_answers)).To(vm => vm.TextSource).WithConversion("Language", "Answers");
            set.Bind(view.FindViewById<View>(Resource.Id.div_has_number_answer)).For("Visibility").To(vm => vm.ShowFailureAnswer).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_select_answer)).For("Visibility").To(vm => vm.ShowAnswers).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_select_answer)).For("Click").To(vm => vm.FindAnswersCommand);
            // The SplitListToString converter turns the SelectedAnswers collection into the single
            // text shown in the label.
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_selected_answer)).For(v => v.Text).To(vm => vm.SelectedAnswers).WithConversion("SplitListToString");
            // The appropriation title and the costs title both depend on ShowCosts, so the two
            // section headers appear together.
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.rl_title_appropriation)).For("Visibility").To(vm => vm.ShowCosts).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_title_appropriation)).To(vm => vm.TextSource).WithConversion("Language", "Appropiation");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_project)).For("Visibility").To(vm => vm.ShowProject).WithConversion("Visibility");
            // Project, area and shift rows each open a selection through their own command and
            // show the Description of the matching selected item.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_project)).For("Click").To(vm => vm.FindProjectCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_project)).For(v => v.Text).To(vm => vm.Labels.Project);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_project)).For(v => v.Text).To(vm => vm.SelectedProject.Description);
            // The project divider follows ShowShift and the area divider follows ShowAppropiation,
            // so each divider appears with the flag it is bound to.
            set.Bind(view.FindViewById<View>(Resource.Id.div_project)).For("Visibility").To(vm => vm.ShowShift).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_area)).For("Visibility").To(vm => vm.ShowArea).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_area)).For("Click").To(vm => vm.FindAreaCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_area)).For(v => v.Text).To(vm => vm.Labels.Area);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_area)).For(v => v.Text).To(vm => vm.SelectedArea.Description);
            set.Bind(view.FindViewById<View>(Resource.Id.div_area)).For("Visibility").To(vm => vm.ShowAppropiation).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_shift)).For("Visibility").To(vm => vm.ShowShift).WithConversion("Visibility");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_shift)).For("Click").To(vm => vm.FindShiftCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_shift)).For(v => v.Text).To(vm => vm.Labels.Shift);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_shift)).For(v => v.Text).To(vm => vm.SelectedShift.Description);
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.ll_title_costs)).For("Visibility").To(vm => vm.ShowCosts).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_title_costs)).To(vm => vm.TextSource).WithConversion("Language", "Costs");
            // div_m follows ShowSupplyCost, the same flag as the supply cost row.
            set.Bind(view.FindViewById<View>(Resource.Id.div_m)).For("Visibility").To(vm => vm.ShowSupplyCost).WithConversion("Visibility");
            set.Bind(view.FindViewById<View>(Resource.Id.div_title_workforce)).For("Visibility").To(vm => vm.ShowCosts).WithConversion("Visibility");
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_title_workforce)).To(vm => vm.TextSource).WithConversion("Language", "Workforce");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_labor_cost)).For("Visibility").To(vm => vm.ShowLaborCost).WithConversion("Visibility");
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_labor_cost)).For(v => v.Text).To(vm => vm.LaborCost);
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_labor_cost)).For(v => v.Enabled).To(vm => vm.CanEdit);
            set.Bind(view.FindViewById<TextView>(Resource.Id.txt_title_supplies)).To(vm => vm.TextSource).WithConversion("Language", "Supplies");
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.rl_supply_cost)).For("Visibility").To(vm => vm.ShowSupplyCost).WithConversion("Visibility");
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_supply_cost)).For(v => v.Text).To(vm => vm.SupplyCost);
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_supply_cost)).For(v => v.Enabled).To(vm => vm.CanEdit);
            set.Bind(view.FindViewById<TextView>(Resource.Id.lbl_title_details)).To(vm => vm.TextSource).WithConversion("Language", "Details");
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.ll_details)).For("Visibility").To(vm => vm.ShowDetails).WithConversion("Visibility");
            // ShowDetails controls both the details container and the details input.
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_details)).For("Visibility").To(vm => vm.ShowDetails).WithConversion("Visibility");
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_details)).For(v => v.Text).To(vm => vm.Details);
            set.Bind(view.FindViewById<EditText>(Resource.Id.txt_details)).For(v => v.Enabled).To(vm => vm.CanEdit);
            // Start and stop buttons share PlayStopCommand; the parameter true marks start and
            // false marks stop, and ShowPlay and ShowStop decide which button is on screen.
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.play_start)).For("Click").To(vm => vm.PlayStopCommand).CommandParameter(true);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.play_start)).For("Visibility").To(vm => vm.ShowPlay).WithConversion("Visibility");
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.play_stop)).For("Click").To(vm => vm.PlayStopCommand).CommandParameter(false);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.play_stop)).For("Visibility").To(vm => vm.ShowStop).WithConversion("Visibility");
            // Activates every binding registered above; a Bind added after this call would not be
            // applied with the set.
            set.Apply();

            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            // The host activity must be an AppCompatActivity with a support action bar, otherwise
            // the casts or calls just above fail before this view is returned.
            return view;
        }

        /// <summary>
        /// Runs only because HasOptionsMenu was set; it stores the save item so the Initialized
        /// setter can update it later.
        /// </summary>
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // toolbar_menu must contain action_save, otherwise FindItem returns null and the calls
            // on _saveButton below fail.
            inflater.Inflate(Resource.Menu.toolbar_menu, menu);

            _saveButton = menu.FindItem(Resource.Id.action_save);

            // This checks the view model's own Initialized, not this fragment's property; if the
            // view model is not ready yet, the item keeps the visibility from the menu resource
            // until this fragment's Initialized is set to true.
            if (ViewModel.Initialized)
            {
                _saveButton.SetVisible(ViewModel.CanEdit);
            }

            // The title is set in code from AppResources on every menu creation, so it follows the
            // app's localized text.
            _saveButton.SetTitle(AppResources.Save);
        }

        /// <summary>
        /// Handles only the save item; any other item, including the home/up button enabled in
        /// OnCreateView, returns false and is not handled by this method.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // SaveCommand is cast to ICommand and executed with no parameter; returning true marks
            // the tap as consumed.
            if (item.ItemId == Resource.Id.action_save)
            {
                ((ICommand)ViewModel.SaveCommand).Execute(null);
                return true;
            }

            // False tells Android this fragment did not handle the selected item.
            return false;
        }
    }
}
