/*
 * Shows the work order filter dialog. OnCreateDialog sets the binding context, inflates the layout
 * into the view field and wraps it in an AlertDialog. OnCreateView, which runs afterwards, binds
 * that view and returns it. Only the localized title and the Ok and Cancel buttons are bound here,
 * and those buttons run SaveCommand and Close.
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
    [MvxDialogFragmentPresentation()]
    public class WorkOrderFilterView : MvxDialogFragment<WorkOrderFilterViewModel>
    {
        private View view;
        private Dialog dialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is ignored; the view inflated in OnCreateDialog is the one bound and
            // returned.
            base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<WorkOrderFilterView, WorkOrderFilterViewModel>();

            #region Titulo
            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_filters_title))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Filters");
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

            set.Apply();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet();

            // This has to happen before OnCreateView reads the view field, which the dialog
            // fragment lifecycle ensures by calling OnCreateDialog first.
            view = this.BindingInflate(Resource.Layout.work_order_filter_view, null);

            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetView(view)
                .Create();

            return dialog;
        }
    }
}
