using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.Voucher
{
    /// <summary>
    /// Placed in the main activity's content frame: a voucher and the pages of its report, with
    /// the button that opens the authorization.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class VoucherAuthorizationPDFView : MvxFragment<VoucherAuthorizationPDFViewModel>
    {
        private LinearLayout _pages;
        private byte[] _report;

        /// <summary>
        /// Set by the binding once the report is downloaded: every page of the PDF is drawn into
        /// an image. Without a report (offline) there are no pages.
        /// </summary>
        public byte[] Report
        {
            get => _report;
            set
            {
                _report = value;
                _pages.RemoveAllViews();
                if (value == null)
                    return;

                // PdfRenderer reads from a file descriptor, so the report goes through the cache.
                var file = new Java.IO.File(Context.CacheDir, "voucher.pdf");
                System.IO.File.WriteAllBytes(file.AbsolutePath, value);
                using (var descriptor = ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly))
                using (var renderer = new PdfRenderer(descriptor))
                {
                    for (var i = 0; i < renderer.PageCount; i++)
                    {
                        using (var page = renderer.OpenPage(i))
                        {
                            // Twice the page's size in points, on white: PDF pages have no background.
                            var bitmap = Bitmap.CreateBitmap(page.Width * 2, page.Height * 2, Bitmap.Config.Argb8888);
                            bitmap.EraseColor(Color.White);
                            page.Render(bitmap, null, null, PdfRenderMode.ForDisplay);

                            var image = new ImageView(Context);
                            image.SetAdjustViewBounds(true);
                            image.SetImageBitmap(bitmap);
                            _pages.AddView(image);
                        }
                    }
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            Activity.Title = AppResources.AuthorizeVoucher;

            var view = this.BindingInflate(Resource.Layout.VoucherAuthorizationPDFView, null);
            _pages = view.FindViewById<LinearLayout>(Resource.Id.voucherPdf_layout_pages);

            // The view model has no text source, so the button's text is set here.
            view.FindViewById<Button>(Resource.Id.voucherPdf_btn_authorize).Text = AppResources.Authorize;

            var set = this.CreateBindingSet<VoucherAuthorizationPDFView, VoucherAuthorizationPDFViewModel>();
            set.Bind(view.FindViewById<TextView>(Resource.Id.voucherPdf_txt_number)).To(vm => vm.Voucher.Number);
            set.Bind(view.FindViewById<TextView>(Resource.Id.voucherPdf_txt_responsible)).To(vm => vm.Voucher.Responsible);
            set.Bind(view.FindViewById<TextView>(Resource.Id.voucherPdf_txt_cost_center)).To(vm => vm.Voucher.CostCenter);
            set.Bind(view.FindViewById<Button>(Resource.Id.voucherPdf_btn_authorize)).For("Click").To(vm => vm.ShowAuthorizationModal);
            set.Bind(this).For(v => v.Report).To(vm => vm.Report);
            set.Apply();

            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            return view;
        }
    }
}
