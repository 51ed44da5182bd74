/*
 * Shows a dialog for editing a work order's start and end dates and times and its detail text.
 * OnCreateDialog runs first: it sets the binding context, inflates the form into the view field
 * and a separate custom title layout, and builds an AlertDialog from both. OnCreateView then binds
 * the already inflated form and returns it, so it relies on view being set. Tapping a date or time
 * row runs its picker command, a long press runs the matching delete command, and Ok and Cancel
 * run SaveCommand and Close.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrder
{
    [MvxDialogFragmentPresentation()]
    public class WorkOrderEditView : MvxDialogFragment<WorkOrderEditViewModel>
    {
        /// <summary>
        /// Form layout filled in OnCreateDialog and bound in OnCreateView; it is null until
        /// OnCreateDialog has run.
        /// </summary>
        private View view;
        private Dialog dialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // The base return value is ignored; the form inflated in OnCreateDialog is what gets
            // bound and returned.
            base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<WorkOrderEditView, WorkOrderEditViewModel>();

            #region Dates
            // The Language converter with parameter Dates turns TextSource into the localized
            // section title; the Details title and the button texts follow the same pattern.
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_edition_date_title))
                .For(x => x.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Dates");
            #endregion

            #region Dates Start
            // The field labels come directly from the view model's Labels object instead of the
            // Language converter.
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_edition_start_date_label))
                .For(x => x.Text)
                .To(vm => vm.Labels.StartDate);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.linear_layout_work_order_edition_start_date))
                .For("Click")
                .To(vm => vm.OnStartDatePickerCommand);

            // A long press on the start date row runs DeleteStartDateCommand, while a plain tap on
            // the same row opens the date picker.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.linear_layout_work_order_edition_start_date))
                .For("LongClick")
                .To(vm => vm.DeleteStartDateCommand);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_edition_start_date_value))
                .For(x => x.Text)
                .To(vm => vm.StartDate);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.linear_layout_work_order_edition_start_time))
                .For("Click")
                .To(vm => vm.OnStartTimePickerCommand);

            // The start time row's long press is bound to DeleteStartDateTimeCommand, a different
            // command from the date row's; the end date and end time rows follow the same split.
            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.linear_layout_work_order_edition_start_time))
                .For("LongClick")
                .To(vm => vm.DeleteStartDateTimeCommand);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_edition_start_time_value))
                .For(x => x.Text)
                .To(vm => vm.StartTime);
            #endregion

            #region Dates End
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_edition_end_date_label))
                .For(x => x.Text)
                .To(vm => vm.Labels.EndDate);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.linear_layout_work_order_edition_end_date))
                .For("Click")
                .To(vm => vm.OnEndDatePickerCommand);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.linear_layout_work_order_edition_end_date))
                .For("LongClick")
                .To(vm => vm.DeleteEndDateCommand);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_edition_end_date_value))
                .For(x => x.Text)
                .To(vm => vm.EndDate);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.linear_layout_work_order_edition_end_time))
                .For("Click")
                .To(vm => vm.OnEndTimePickerCommand);

            set.Bind(view.FindViewById<RelativeLayout>(Resource.Id.linear_layout_work_order_edition_end_time))
                .For("LongClick")
                .To(vm => vm.DeleteEndDateTimeCommand);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_edition_end_time_value))
                .For(x => x.Text)
                .To(vm => vm.EndTime);
            #endregion

            #region Detalle
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_edition_details_title))
                .For(x => x.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Details");

            // MvvmCross binds EditText Text both ways by default, so typing updates Details and
            // changes to Details update the field.
            set.Bind(view.FindViewById<EditText>(Resource.Id.edit_text_work_order_edition_details_value))
                .For(x => x.Text)
                .To(vm => vm.Details);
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

            set.Bind(view.FindViewById<Button>(Resource.Id.button_Cancel))
                .For("Click")
                .To(vm => vm.Close);
            #endregion

            // None of the bindings above affect the views until this Apply.
            set.Apply();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // BindingInflate needs the binding context, and OnCreateDialog is called before
            // OnCreateView, so the context is set here first.
            this.EnsureBindingContextIsSet();

            view = this.BindingInflate(Resource.Layout.work_order_edit_view, null);

            // The custom title is a separate layout. Its text is set once from AppResources rather
            // than bound, so it keeps the language that was active when the dialog was built.
            View CustomTitle = this.BindingInflate(Resource.Layout.dialog_no_image_close_view, null);
            CustomTitle.FindViewById<TextView>(Resource.Id.text_view_custom_title).Text = AppResources.WorkOrderEdition;

            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetCustomTitle(CustomTitle)
                .SetView(view)
                .Create();

            return dialog;
        }
    }
}
