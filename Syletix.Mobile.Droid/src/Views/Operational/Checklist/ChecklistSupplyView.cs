/*
 * Shows a dialog for one checklist supply: the supply's description and consumed amount beside
 * localized labels, with OK to save and Cancel to close. OnCreateDialog inflates the layout into
 * the view field and wraps it in an AlertDialog, which it also keeps in the dialog field.
 * OnCreateView runs after the dialog exists and binds that stored view, so it relies on
 * OnCreateDialog having run first.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels.Checklist;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.Checklist
{
    [MvxDialogFragmentPresentationAttribute]
    public class ChecklistSupplyView : MvxDialogFragment<ChecklistSupplyViewModel>
    {
        private View view;
        private Dialog dialog;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var bindings = this.CreateBindingSet<ChecklistSupplyView, ChecklistSupplyViewModel>();

            // Each label binds to TextSource through the Language converter, and the parameter
            // selects the text. The code and description labels both use the Material key.
            bindings.Bind(view.FindViewById<TextView>(Resource.Id.code))
               .For(v => v.Text)
               .To(vm => vm.TextSource)
               .WithConversion("Language", "Material");

            bindings.Bind(view.FindViewById<TextView>(Resource.Id.description))
               .For(v => v.Text)
               .To(vm => vm.TextSource)
               .WithConversion("Language", "Material");

            // Unlike the labels, this binds to data through the nested path
            // Supply.Supply.Description, so it shows that object's own text with no conversion.
            bindings.Bind(view.FindViewById<TextView>(Resource.Id.supply))
              .For(x => x.Text)
              .To(vm => vm.Supply.Supply.Description);

            bindings.Bind(view.FindViewById<TextView>(Resource.Id.quantityOrder))
              .For(v => v.Text)
              .To(vm => vm.TextSource)
              .WithConversion("Language", "Feedback");

            bindings.Bind(view.FindViewById<TextView>(Resource.Id.consumed))
               .For(v => v.Text)
               .To(vm => vm.TextSource)
               .WithConversion("Language", "Consumed");

            bindings.Bind(view.FindViewById<TextView>(Resource.Id.consumedValue))
              .For(x => x.Text)
              .To(vm => vm.Consumed);

            bindings.Bind(view.FindViewById<Button>(Resource.Id.ok))
              .For(v => v.Text)
              .To(vm => vm.TextSource)
              .WithConversion("Language", "Ok");

            // OK runs SaveCommand, while the close button below runs Close. The dialog itself does
            // not dismiss on either click.
            bindings.Bind(view.FindViewById<Button>(Resource.Id.ok))
               .For("Click")
               .To(vm => vm.SaveCommand);

            bindings.Bind(view.FindViewById<Button>(Resource.Id.close))
              .For(v => v.Text)
              .To(vm => vm.TextSource)
              .WithConversion("Language", "Cancel");

            bindings.Bind(view.FindViewById<Button>(Resource.Id.close))
               .For("Click")
               .To(vm => vm.Close);

            // Apply starts every binding in the set; without it the views would keep their layout
            // defaults.
            bindings.Apply();
            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Must come before BindingInflate so bindings declared in the layout attach to this
            // view model.
            this.EnsureBindingContextIsSet();

            view = this.BindingInflate(Resource.Layout.checklist_supply_dialog_layout, null);

            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetView(view)
                .Create();

            return dialog;
        }
    }
}
