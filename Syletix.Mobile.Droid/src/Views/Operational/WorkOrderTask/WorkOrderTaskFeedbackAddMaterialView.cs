/*
 * Shows a dialog for adding a supply to a work order task's feedback, with fields for necessary,
 * consumed and cost, and a total checkbox, all bound to WorkOrderTaskFeedbackAddMaterialViewModel.
 * OnCreateDialog inflates the layout into the view field and wraps it in an AppCompat AlertDialog.
 * OnCreateView then finds its controls in that same view and binds them, so it relies on the
 * dialog having been created first. Labels and button captions come from the view model's
 * TextSource through the Language converter. Save and Cancel are routed to view model members.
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
    public class WorkOrderTaskFeedbackAddMaterialView : MvxDialogFragment<WorkOrderTaskFeedbackAddMaterialViewModel>
    {
        /// <summary>
        /// Layout inflated in OnCreateDialog. OnCreateView reads its controls from here and returns
        /// it, so it must be set before OnCreateView runs, or every FindViewById call would throw
        /// on null.
        /// </summary>
        View view;
        /// <summary>
        /// Dialog built around view and handed back to the fragment by OnCreateDialog.
        /// </summary>
        Dialog dialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded. The returned view is the one inflated for the dialog,
            // not one made from the inflater or container.
            base.OnCreateView(inflater, container, savedInstanceState);

            var bindingSet = this.CreateBindingSet<WorkOrderTaskFeedbackAddMaterialView, WorkOrderTaskFeedbackAddMaterialViewModel>();
            // Each label is bound to TextSource with a key as the converter parameter, here
            // Material. The Language converter supplies the caption instead of text fixed in the
            // layout.
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvTitle))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Material");

            // The whole search row is clickable and runs FindSupplyCommand. The chosen supply's
            // Description is then shown in tvSupply.
            bindingSet.Bind(view.FindViewById<RelativeLayout>(Resource.Id.lySearchSupply))
                .For("Click")
                .To(vm => vm.FindSupplyCommand);

            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvLabelSupply))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Material");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvSupply))
                .For(x => x.Text)
                .To(vm => vm.SelectedSupply.Description);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvLabelFeedback))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Feedback");
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvLabelNecessary))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Necessary");
            // Text and Enabled need separate bindings on the same control. Every editable control
            // (the three fields and the Total checkbox) follows the one CanEdit flag, so turning
            // it off makes the form read-only. The supply search row has no such binding.
            bindingSet.Bind(view.FindViewById<EditText>(Resource.Id.edtNecessary))
                .For(x => x.Text)
                .To(vm => vm.Necessary);
            bindingSet.Bind(view.FindViewById<EditText>(Resource.Id.edtNecessary))
                .For(x => x.Enabled)
                .To(vm => vm.CanEdit);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvLabelConsumed))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Consumed");
            bindingSet.Bind(view.FindViewById<EditText>(Resource.Id.edtConsumed))
                .For(x => x.Text)
                .To(vm => vm.Consumed);
            bindingSet.Bind(view.FindViewById<EditText>(Resource.Id.edtConsumed))
                .For(x => x.Enabled)
                .To(vm => vm.CanEdit);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.tvLabelCost))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Cost");
            bindingSet.Bind(view.FindViewById<EditText>(Resource.Id.edtCost))
                .For(x => x.Text)
                .To(vm => vm.Cost);
            bindingSet.Bind(view.FindViewById<EditText>(Resource.Id.edtCost))
                .For(x => x.Enabled)
                .To(vm => vm.CanEdit);
            bindingSet.Bind(view.FindViewById<CheckBox>(Resource.Id.chbTotal))
                .For(v => v.Text)
                .To(vm => vm.TextSource)
                .WithConversion("Language", "Total");
            bindingSet.Bind(view.FindViewById<CheckBox>(Resource.Id.chbTotal))
                .For(x => x.Checked)
                .To(vm => vm.Total);
            bindingSet.Bind(view.FindViewById<CheckBox>(Resource.Id.chbTotal))
                .For(x => x.Enabled)
                .To(vm => vm.CanEdit);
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

            // The bindings declared above take effect only once Apply runs, so any new Bind must
            // come before this call.
            bindingSet.Apply();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The binding context must exist before BindingInflate, because this runs ahead of
            // OnCreateView and the layout's own bindings resolve against it.
            this.EnsureBindingContextIsSet();

            // Inflated with no parent, because the AlertDialog, not a container, hosts the layout.
            view = this.BindingInflate(Resource.Layout.WorkOrderTask_Feedback_AddMaterial, null);
            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetView(view)
                .Create();

            return dialog;
        }
        
    }
}
