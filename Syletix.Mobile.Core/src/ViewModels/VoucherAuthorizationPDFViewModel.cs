/*
 * Shows the report of one voucher and leads on to authorizing it. Prepare receives the voucher
 * through navigation, and Initialize then downloads its report bytes through the voucher service
 * and publishes them in Report. Prepare has to run first, because the download reads Voucher.Id.
 * If there is no connection, an orange toast appears for 3000 ms and Report stays unset.
 * ShowAuthorizationModal opens the authorization screen with the same voucher and closes this
 * screen only when that screen returns a non-null voucher.
 */
using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services;
using Syletix.Mobile.Core.Infraestructure.Services.Exceptions;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher;
using Syletix.Mobile.Core.Infraestructure.Support;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using UserDialog = Acr.UserDialogs.UserDialogs;
using ToastConfig = Acr.UserDialogs.ToastConfig;

namespace Syletix.Mobile.Core.ViewModels
{
    public class VoucherAuthorizationPDFViewModel : MvxViewModel<VoucherDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IVoucherService _voucherService;
        public VoucherDto Voucher { get; set; }
        public byte[] Report { get; set; }

        public VoucherAuthorizationPDFViewModel(IMvxNavigationService navigationService, IUserService userService, IVoucherService voucherService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _voucherService = voucherService;
        }

        public override void Prepare(VoucherDto parameter)
        {
            Voucher = parameter;
            RaisePropertyChanged(() => Voucher);
        }
        
        public override async Task Initialize()
        {
            await base.Initialize();

            await ResponseBuilder.ExecuteAsync(async () => {
                try
                {
                    // Voucher comes from Prepare, so reading its Id here depends on Prepare having
                    // run before Initialize.
                    Report = await this._voucherService.DownloadFromInternet(Voucher.Id);
                    await RaisePropertyChanged(() => Report);
                }
                catch (NoInternetConnectionException)
                {
                    // The no-connection case is handled only by this toast, so the view gets no
                    // Report change notification and keeps showing nothing.
                    UserDialog.Instance.Toast(new ToastConfig(AppResources.NoInternetConnectionDetected)
                        .SetDuration(3000)
                        .SetBackgroundColor(System.Drawing.Color.Orange));
                }

                // The lambda returns true both after a successful download and after the
                // no-connection toast.
                return true;
            }, showSuccess: true);
        }
        
        /// <summary>
        /// The property body builds a new command object every time it is read.
        /// </summary>
        public IMvxAsyncCommand ShowAuthorizationModal => new MvxAsyncCommand(async () =>
        {
            // Navigate with a result type waits until the authorization screen closes. Its Close
            // button returns no result, so the value is null and this screen stays open; only a
            // save, which closes with the voucher, lets this screen close.
            if (await this._navigationService.Navigate<VoucherAuthorizationViewModel, VoucherDto, VoucherDto>(Voucher) != null)
            {
                await _navigationService.Close(this);
            }
        });
    }
}
