/*
 * Shows a dialog where a work order task is paused or stopped, bound to
 * WorkOrderTaskFeedbackPauseTaskViewModel. OnCreateDialog inflates the layout into the view field
 * and builds an AppCompat AlertDialog around it. OnCreateView then binds controls found in that
 * view, so it depends on the dialog step having run first. Each radio button sends its own click
 * command. A reason section is shown or hidden by ShowReason, and Save and Cancel go to view model
 * members.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using MvvmCross.Platforms.Android;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.DroidX.RecyclerView;
using Acr.UserDialogs;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using Syletix.Mobile.Droid.Support.SwipeTouch;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Binding.BindingContext;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
    [MvxDialogFragmentPresentation]
    public class WorkOrderTaskFeedbackPauseTaskView : MvxDialogFragment<WorkOrderTaskFeedbackPauseTaskViewModel>
    {
        View view;
        Dialog dialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);


            var bindingSet = this.CreateBindingSet<WorkOrderTaskFeedbackPauseTaskView, WorkOrderTaskFeedbackPauseTaskViewModel>();
            // No For is given here, so the binding targets the TextView's default property. The
            // Language converter turns the Status key into the caption.
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvLabelStatus))
                       .To(vm => vm.TextSource)
                       .WithConversion("Language", "Status");

            bindingSet.Bind(view.FindViewById<RadioButton>(Resource.Id.rdbPause))
                    .For(v => v.Text)
                    .To(vm => vm.TextSource)
                        .WithConversion("Language", "Pause");
              // The choice is reported through one click command per radio button rather than by
              // binding Checked, so the view model learns which option was tapped.
              bindingSet.Bind(view.FindViewById<RadioButton>(Resource.Id.rdbPause))
                  .For("Click")
                  .To(vm => vm.PauseItemClickCommand);


            bindingSet.Bind(view.FindViewById<RadioButton>(Resource.Id.rdbStop))
                    .For(v => v.Text)
                    .To(vm => vm.TextSource)
                        .WithConversion("Language", "Stop");
                 bindingSet.Bind(view.FindViewById<RadioButton>(Resource.Id.rdbStop))
               .For("Click")
               .To(vm => vm.StopItemClickCommand);

            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvLabelReason))
                          .To(vm => vm.TextSource)
                      .WithConversion("Language", "Reason");

            // tvCause displays the view model's Reason value.
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvCause))
                .For(x => x.Text)
                .To(vm => vm.Reason);

            // The cause row, its text and viewForReason all follow ShowReason through the
            // Visibility converter, so they appear and disappear together. A new reason control
            // needs the same binding to stay in step.
            bindingSet.Bind(view.FindViewById<LinearLayout>(Resource.Id.lyCause))
       .For("Visibility")
       .To(vm => vm.ShowReason)
       .WithConversion("Visibility");

            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvCause))
           .For("Visibility")
           .To(vm => vm.ShowReason)
           .WithConversion("Visibility");

            bindingSet.Bind(view.FindViewById<View>(Resource.Id.viewForReason))
       .For("Visibility")
       .To(vm => vm.ShowReason)
       .WithConversion("Visibility");

            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.btnSave))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Ok");
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.btnSave))
                .For("Click")
                .To(vm => vm.SaveCommand);

            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.btnClose))
                      .For(v => v.Text)
                      .To(vm => vm.TextSource)
                      .WithConversion("Language", "Cancel");
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.btnClose))
                      .For("Click")
                      .To(vm => vm.Close);

            // Apply activates all bindings above. OnCreateView then returns the view field, which
            // the dialog already holds.
            bindingSet.Apply();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Sets the binding context before BindingInflate, because this runs before
            // OnCreateView has prepared it.
            this.EnsureBindingContextIsSet();

            view = this.BindingInflate(Resource.Layout.WorkOrderTask_Feedback_PauseTask, null);
            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetView(view)
                .Create();

            return dialog;
        }
    }
}
