/*
 * Shows a full-screen signature capture page for a complementary work order task, inside the main
 * view's content frame. OnCreateView titles the activity with the task description and binds the
 * staff row and the save and close buttons. It then sets up the signature pad and hands the view
 * model a GetData delegate that reads the drawn signature as PNG bytes. Permission results are
 * forwarded to Xamarin.Essentials before the base handling.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Xamarin.Controls;
using Xamarin.Essentials;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrder
{
    /// <summary>
    /// Shown in the MainViewModel host inside content_frame, with the final argument true adding
    /// the fragment to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class WorkOrderComplementaryTaskSignatureView : MvxFragment<WorkOrderComplementaryTaskSignatureViewModel>
    {
        private SignaturePadView _signaturePad;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Needs ViewModel and its ComplementaryTask.Task already set, since the title is read
            // here before any binding is applied.
            Activity.Title = ViewModel.ComplementaryTask.Task.Description;

            var view = this.BindingInflate(Resource.Layout.work_order_complementary_task_signature_view, null);
            var set = this.CreateBindingSet<WorkOrderComplementaryTaskSignatureView, WorkOrderComplementaryTaskSignatureViewModel>();

            #region Empleado/Support
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.linear_layout_work_order_complementary_task_signature_staff))
                .For("Visibility")
                .To(vm => vm.ShowStaff)
                .WithConversion("Visibility");

            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.linear_layout_work_order_complementary_task_signature_staff))
                .For("Click")
                .To(vm => vm.FindStaffCommand);

            set.Bind(view.FindViewById<TextView>(Resource.Id.text_view_work_order_complementary_task_signature_staff_value))
                .For(v => v.Text)
                .To(vm => vm.SelectedStaff.Description);
            #endregion

            #region Boton Guardar
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.fab_work_order_complementary_task_signature_save))
                .For("Click")
                .To(vm => vm.SaveCommand);
            #endregion

            #region Boton Salir
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.fab_work_order_complementary_task_signature_close))
                .For("Click")
                .To(vm => vm.Close);
            #endregion

            set.Apply();

            // The pad is looked up after binding and kept in a field so the GetData delegate below
            // can reach it whenever the view model calls it.
            _signaturePad = view.FindViewById<SignaturePadView>(Resource.Id.signature_view_work_order_complementary_task_signature);

            //Quitar linea inferior
            _signaturePad.SignatureLineWidth = 0;

            //Cambiar label "Borrar"
            _signaturePad.ClearLabelText = AppResources.Clear;

            // The view model calls this delegate to obtain the signature. It returns null when the
            // pad gives no stream; otherwise it returns the PNG bytes, copied out with ToArray
            // before the memory stream is disposed. Each new OnCreateView replaces the delegate,
            // so it reads the current pad.
            ViewModel.GetData = async () =>
            {
                byte[] data = null;

                using (MemoryStream ms = new())
                {
                    Stream stream = await _signaturePad.GetImageStreamAsync(SignatureImageFormat.Png, true);

                    if (stream != null)
                    {
                        await stream.CopyToAsync(ms);

                        data = ms.ToArray();
                    }
                }

                return data;
            };

            (Activity as AndroidX.AppCompat.App.AppCompatActivity).SupportActionBar.SetHomeButtonEnabled(true);
            (Activity as AndroidX.AppCompat.App.AppCompatActivity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            (Activity as AndroidX.AppCompat.App.AppCompatActivity).SupportActionBar.Show();

            return view;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Forwarding to Xamarin.Essentials lets its pending permission requests receive the
            // user's answer; without it those requests do not complete.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
