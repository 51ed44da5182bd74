/*
 * Shows a dialog for creating a work order from a work request. The user picks internal or
 * external, a users group, a tasks group and, when ShowSupplier is true, a supplier, then confirms
 * or cancels. OnCreateDialog inflates the body layout into the view field. Android's dialog
 * fragment lifecycle calls it before OnCreateView, which binds that same view and returns it.
 * Label texts come from TextSource through the Language converter with fixed keys. The bound
 * Initialized property sets the radio buttons' initial state.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using static AndroidX.AppCompat.Widget.SearchView;

namespace Syletix.Mobile.Droid.Views.Operational.WorkRequest
{
    [MvxDialogFragmentPresentation]
    public class WorkRequestGenerateWorkOrderView : MvxDialogFragment<WorkRequestGenerateWorkOrderViewModel>
    {
        /// <summary>
        /// Set in OnCreateDialog and read by OnCreateView and the Initialized setter. It is null
        /// before OnCreateDialog has run.
        /// </summary>
        View view;
        bool _initialized;

        public bool Initialized
        {
            get { return _initialized; }
            // Only a true value touches the radio buttons; false is just stored. For example, if
            // Internal is true and the user may create only external orders, Internal ends up
            // checked but disabled and External unchecked but enabled.
            set
            {
                _initialized = value;

                if (value)
                {
                    // Each button's checked state is set directly here, with External given the
                    // inverse of Internal, so exactly one button starts checked. Its enabled state
                    // follows the user's permission for that type.
                    view.FindViewById<RadioButton>(Resource.Id.RadioButtonInternal).Checked = ViewModel.Internal;
                    view.FindViewById<RadioButton>(Resource.Id.RadioButtonInternal).Enabled = ViewModel.User.CanCreateWorkOrderInternal;

                    view.FindViewById<RadioButton>(Resource.Id.RadioButtonExternal).Checked = !ViewModel.Internal;
                    view.FindViewById<RadioButton>(Resource.Id.RadioButtonExternal).Enabled = ViewModel.User.CanCreateWorkOrderExternal;

                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var bindingSet = this.CreateBindingSet<WorkRequestGenerateWorkOrderView, WorkRequestGenerateWorkOrderViewModel>();

            // TextSource with the Language converter turns the parameter, here WorkOrderType, into
            // the label's text.
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.labelWorkOrderType)).To(vm => vm.TextSource).WithConversion("Language", "WorkOrderType");
            bindingSet.Bind(view.FindViewById<RadioButton>(Resource.Id.RadioButtonInternal)).For(v=>v.Text).To(vm => vm.TextSource).WithConversion("Language", "Internal");
            // Clicks run InternalItemClickCommand. The Checked state is not bound and is only set
            // in the Initialized setter.
            bindingSet.Bind(view.FindViewById<RadioButton>(Resource.Id.RadioButtonInternal)).For("Click").To(vm => vm.InternalItemClickCommand);
            bindingSet.Bind(view.FindViewById<RadioButton>(Resource.Id.RadioButtonExternal)).For(v=>v.Text).To(vm => vm.TextSource).WithConversion("Language", "External");
            bindingSet.Bind(view.FindViewById<RadioButton>(Resource.Id.RadioButtonExternal)).For("Click").To(vm => vm.ExternalItemClickCommand);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.labelOptions)).To(vm => vm.TextSource).WithConversion("Language", "Options");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.labelUsersGroup)).To(vm => vm.TextSource).WithConversion("Language", "UsersGroup");
            // The whole row is clickable and opens the group search through FindGroupCommand.
            bindingSet.Bind(view.FindViewById<RelativeLayout>(Resource.Id.containerUsersGroup)).For("Click").To(vm => vm.FindGroupCommand);
            // The path goes through SelectedGroup, so the text follows both a new group being
            // chosen and that group's Description changing.
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.labelUsersGroupKeyValue)).For(x => x.Text).To(vm => vm.SelectedGroup.Description);

            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.labelTasksGroup)).To(vm => vm.TextSource).WithConversion("Language", "TasksGroup");
            bindingSet.Bind(view.FindViewById<View>(Resource.Id.borderTasksGroup)).For("Visibility").To(vm => vm.ShowSupplier).WithConversion("Visibility");
            bindingSet.Bind(view.FindViewById<RelativeLayout>(Resource.Id.containerTasksGroup)).For("Click").To(vm => vm.FindTasksGroupCommand);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.labelTasksGroupKeyValue)).For(x => x.Text).To(vm => vm.SelectedTasksGroup.Description);

            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.labelSupplier)).To(vm => vm.TextSource).WithConversion("Language", "Supplier");
            // The Visibility converter hides the supplier row unless ShowSupplier is true.
            bindingSet.Bind(view.FindViewById<RelativeLayout>(Resource.Id.containerSupplier)).For("Visibility").To(vm => vm.ShowSupplier).WithConversion("Visibility");
            bindingSet.Bind(view.FindViewById<RelativeLayout>(Resource.Id.containerSupplier)).For("Click").To(vm => vm.FindSupplierCommand);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.labelSupplierKeyValue)).For(x => x.Text).To(vm => vm.SelectedSupplier.Description);


            // This is declared before Apply, so if the view model is already initialized, the
            // setter runs as soon as the bindings take effect.
            bindingSet.Bind(this).For(v => v.Initialized).To(vm => vm.Initialized);

            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.ButtonOK)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Ok");
            // The OK button runs SaveCommand, and Cancel runs the view model's Close.
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.ButtonOK)).For("Click").To(vm => vm.SaveCommand);
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.ButtonCancel)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Cancel");
            bindingSet.Bind(view.FindViewById<Button>(Resource.Id.ButtonCancel)).For("Click").To(vm => vm.Close);

            bindingSet.Apply();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // OnCreateDialog runs before OnCreateView, so the binding context has to exist here
            // before BindingInflate can use it.
            this.EnsureBindingContextIsSet();

            this.view = this.BindingInflate(Resource.Layout.view_work_order, null);
            // The title is inflated on its own, and its text is set once from AppResources rather
            // than bound.
            var title = this.BindingInflate(Resource.Layout.view_alert_dialog_title, null);

            title.FindViewById<TextView>(Resource.Id.labelTitle).Text = AppResources.CreateWorkOrder;

            // The dialog has no built-in buttons; OK and Cancel live in the bound layout.
            return new global::AndroidX.AppCompat.App.AlertDialog.Builder(this.Activity)
                .SetCustomTitle(title)
                .SetView(view)
                .Create();

        }
    }
}
