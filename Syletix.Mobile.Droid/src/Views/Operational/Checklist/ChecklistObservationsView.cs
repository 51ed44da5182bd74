/*
 * Shows the view model's Details text in a dialog with a fixed localized title and a close button.
 * OnCreateDialog inflates the body into the view field and builds the AlertDialog around it.
 * OnCreateView binds that same view, and the dialog fragment lifecycle calls it only after the
 * dialog exists, so it depends on the field already being set.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.Checklist;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.Checklist
{
    [MvxDialogFragmentPresentationAttribute]
    public class ChecklistObservationsView : MvxDialogFragment<ChecklistObservationsViewModel>
    {
        private View view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var bindings = this.CreateBindingSet<ChecklistObservationsView, ChecklistObservationsViewModel>();

            bindings.Bind(view.FindViewById<TextView>(Resource.Id.text))
              .For(v => v.Text)
              .To(vm => vm.Details);

            // The close button gets two bindings: its label through the Language converter with
            // the Cancel key, and its click to the Close command.
            bindings.Bind(view.FindViewById<Button>(Resource.Id.close))
             .For(v => v.Text)
             .To(vm => vm.TextSource)
             .WithConversion("Language", "Cancel");

            bindings.Bind(view.FindViewById<Button>(Resource.Id.close))
               .For("Click")
               .To(vm => vm.Close);

            bindings.Apply();
            return view;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Must come before BindingInflate so the bindings declared in the inflated layouts
            // resolve against this view model.
            this.EnsureBindingContextIsSet();

            view = this.BindingInflate(Resource.Layout.first_fragment_layout, null);

            var v = this.BindingInflate(Resource.Layout.alert_title_paint_layout, null);

            // The title is assigned once from AppResources rather than bound, so it keeps whatever
            // text it had when the dialog was built.
            v.FindViewById<TextView>(Resource.Id.title).Text = AppResources.Detail;

            return new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetCustomTitle(v)
                .SetView(view)
                .Create();
        }
    }
}
