/*
 * Shows a dialog form for adding a task to a work order, with rows for asset, part, traceable
 * item, task, urgency level and planned date. Each row shows the current selection and runs a
 * command when tapped. OnCreateDialog runs first in the dialog fragment lifecycle: it sets the
 * binding context, inflates the layout into the view field and wraps it in an AlertDialog.
 * OnCreateView then binds that same inflated view to the view model and returns it, so it depends
 * on view already being set. Localized labels come from TextSource through the Language converter,
 * and the Ok and Cancel buttons run SaveCommand and Close.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrder
{
    /// <summary>
    /// Presented by MvvmCross as a dialog fragment rather than inside an activity's content frame.
    /// </summary>
    [MvxDialogFragmentPresentation]
    public class WorkOrderAddTaskView : MvxDialogFragment<WorkOrderAddTaskViewModel>
    {
        /// <summary>
        /// Inflated layout shared between OnCreateDialog, which fills it, and OnCreateView, which
        /// binds it; it stays null until OnCreateDialog has run.
        /// </summary>
        private View view;
        private Dialog dialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The return value of the base call is ignored; the view bound and returned below is
            // the one OnCreateDialog inflated.
            base.OnCreateView(inflater, container, savedInstanceState);

            // Bindings collected in the set take effect only when Apply is called at the end.
            var set = this.CreateBindingSet<WorkOrderAddTaskView, WorkOrderAddTaskViewModel>();

            #region Detalle Orden de Trabajo
            // The Language converter receives the key given as parameter, here Detail, and turns
            // TextSource into the text for that key; the other keyed labels and the button texts
            // use the same pattern with their own keys.
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_title))
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Detail");
            #endregion

            #region Activo
            // Unlike the keyed labels, this label text comes straight from the view model's Labels
            // object.
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_asset_label))
                .For("Text")
                .To(vm => vm.Labels.Asset);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_asset_value))
                .For("Text")
                .To(vm => vm.SelectedAsset.Description);

            // Binding Click on the whole row layout makes any tap on the row, not just on its
            // text, run the command.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.frame_layout_work_order_task_form_asset))
                .For("Click")
                .To(vm => vm.FindAssetCommand);
            #endregion

            #region Part Number
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_part_value))
                .For("Text")
                .To(vm => vm.SelectedPart.Description);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_part_label))
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Part");

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.frame_layout_work_order_task_form_part))
                .For("Click")
                .To(vm => vm.FindPartCommand);
            #endregion

            #region Trazable
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_traceable_label))
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Traceable");

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_traceable_value))
                .For("Text")
                .To(vm => vm.SelectedTraceable.Description);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.frame_layout_work_order_task_form_traceable))
                .For("Click")
                .To(vm => vm.FindTraceableCommand);

            // The row is shown or hidden as ShowTraceable changes, through the Visibility
            // converter; the urgency level row below works the same way with ShowUrgencyLevel.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.frame_layout_work_order_task_form_traceable))
                .For("Visibility")
                .To(vm => vm.ShowTraceable)
                .WithConversion("Visibility");
            #endregion

            #region Actidad
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_task_label))
                .For("Text")
                .To(vm => vm.Labels.Task);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_task_value))
                .For("Text")
                .To(vm => vm.SelectedTask.Description);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.frame_layout_work_order_task_form_task))
                .For("Click")
                .To(vm => vm.FindTaskCommand);
            #endregion

            #region Nivel de Urgencia
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_urgency_level_label))
                .To(vm => vm.TextSource)
                .WithConversion("Language", "UrgencyLevel");

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_urgency_level_value))
                .For("Text")
                .To(vm => vm.SelectedUrgencyLevel.Description);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.frame_layout_work_order_task_form_urgency_level))
                .For("Click")
                .To(vm => vm.FindUrgencyCommand);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.frame_layout_work_order_task_form_urgency_level))
                .For("Visibility")
                .To(vm => vm.ShowUrgencyLevel)
                .WithConversion("Visibility");
            #endregion

            #region Fecha Planificada
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_planned_date_label))
                .To(vm => vm.TextSource)
                .WithConversion("Language", "PlannedDate");

            // PlannedDate is shown as the view model exposes it; a new date is picked through the
            // command bound to a tap on this same text view.
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_planned_date_value))
                .For("Text")
                .To(vm => vm.PlannedDate);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_task_form_planned_date_value))
                .For("Click")
                .To(vm => vm.OnPlannedDatePickerCommand);
            #endregion

            #region Boton Aceptar
            set.Bind(view.FindViewById<Button>(Resource.Id.button_Save))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Ok");

            set.Bind(view.FindViewById<Button>(Resource.Id.button_Save))
                .For("Click")
                .To(vm => vm.SaveCommand);
            #endregion

            #region Boton Cancelar
            set.Bind(view.FindViewById<Button>(Resource.Id.button_Cancel))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Cancel");

            // Cancel runs the view model's Close command, so closing goes through the view model
            // rather than dismissing the dialog here.
            set.Bind(view.FindViewById<Button>(Resource.Id.button_Cancel))
                .For("Click")
                .To(vm => vm.Close);
            #endregion

            // Activates every binding above; none of them update the views before this call.
            set.Apply();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // BindingInflate needs the binding context, and because OnCreateDialog runs before
            // OnCreateView this is where the layout is first inflated, so the context is set here.
            this.EnsureBindingContextIsSet();

            // Inflating with a null parent leaves the view unattached so it can become the
            // AlertDialog's content.
            view = this.BindingInflate(Resource.Layout.work_order_add_task_view, null);

            // The dialog gets no title or buttons of its own; the title text and the Ok and Cancel
            // buttons all live in the inflated layout.
            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetView(view)
                .Create();

            return dialog;
        }
    }
}
