using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.Voucher
{
    /// <summary>
    /// Dialog to authorize a voucher or not, with notes (required to refuse). Inflated in
    /// OnCreateDialog and bound in OnCreateView.
    /// </summary>
    [MvxDialogFragmentPresentation]
    public class VoucherAuthorizationView : MvxDialogFragment<VoucherAuthorizationViewModel>
    {
        View view;

        /// <summary>
        /// Relies on OnCreateDialog having run first, because view is only assigned there.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.CreateBindingSet<VoucherAuthorizationView, VoucherAuthorizationViewModel>();
            set.Bind(view.FindViewById<TextView>(Resource.Id.voucherAuthorization_lbl_total)).To(vm => vm.TextSource).WithConversion("Language", "Total");
            set.Bind(view.FindViewById<TextView>(Resource.Id.voucherAuthorization_txt_total)).To(vm => vm.TotalCost);
            // The two buttons share a group: choosing "do not authorize" unchecks the first one,
            // which sets Authorize to false.
            set.Bind(view.FindViewById<RadioButton>(Resource.Id.voucherAuthorization_rdb_authorize)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Authorize");
            set.Bind(view.FindViewById<RadioButton>(Resource.Id.voucherAuthorization_rdb_authorize)).For(v => v.Checked).To(vm => vm.Authorize);
            set.Bind(view.FindViewById<RadioButton>(Resource.Id.voucherAuthorization_rdb_not_authorize)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "NotAuthorize");
            set.Bind(view.FindViewById<TextView>(Resource.Id.voucherAuthorization_lbl_details)).To(vm => vm.TextSource).WithConversion("Language", "Details");
            set.Bind(view.FindViewById<EditText>(Resource.Id.voucherAuthorization_edt_details)).To(vm => vm.Details);
            set.Bind(view.FindViewById<Button>(Resource.Id.voucherAuthorization_btn_save)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Save");
            set.Bind(view.FindViewById<Button>(Resource.Id.voucherAuthorization_btn_save)).For("Click").To(vm => vm.SaveCommand);
            set.Bind(view.FindViewById<Button>(Resource.Id.voucherAuthorization_btn_close)).For(v => v.Text).To(vm => vm.TextSource).WithConversion("Language", "Cancel");
            set.Bind(view.FindViewById<Button>(Resource.Id.voucherAuthorization_btn_close)).For("Click").To(vm => vm.Close);
            set.Apply();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet();

            // The dialog supplies the parent, hence null; OnCreateView returns this same view.
            view = this.BindingInflate(Resource.Layout.VoucherAuthorizationView, null);

            return new AndroidX.AppCompat.App.AlertDialog.Builder(Activity)
                .SetView(view)
                .Create();
        }
    }
}
