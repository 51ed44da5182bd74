/*
 * Lets the user authorize or reject a voucher, with observations, and returns the updated voucher
 * to the caller. Prepare keeps the voucher, formats its total and builds the two radio options.
 * AuthorizeValue maps the selected option index onto Authorize. SaveCommand copies Details and
 * Authorize into the voucher and stops a rejection that has no details. Otherwise it saves through
 * the voucher service and closes with the voucher as the result, which the PDF screen checks for
 * null.
 */
using System.Collections.Generic;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Voucher;
using Syletix.Mobile.Core.Infraestructure.Support;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using UserDialog = Acr.UserDialogs.UserDialogs;

namespace Syletix.Mobile.Core.ViewModels
{
    public class VoucherAuthorizationViewModel : BaseViewModel<VoucherDto, VoucherDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IVoucherService _voucherService;
        public RadioButtonItem State { get; set; }
        public IList<RadioButtonItem> States { get; set; } = new List<RadioButtonItem>();
        public string TotalCost { get; set; }
        public string Details { get; set; }
        public  bool Authorize { get; set; } = true;
        private VoucherDto _voucher { get; set; }
        public int AuthorizeValue
        {
            // Index 0 means authorized and index 1 means not authorized, matching the order in
            // which Prepare adds the options to States.
            get => Authorize ? 0 : 1;
            set
            {
                // Any value other than 0 counts as not authorized, so for example 1 or 2 both set
                // Authorize to false.
                Authorize = value == 0;
                // Both properties are raised because they are two views of the same flag, and
                // views may be bound to either.
                RaisePropertyChanged(() => AuthorizeValue);
                RaisePropertyChanged(() => Authorize);
            }
        }
        
        public VoucherAuthorizationViewModel(IMvxNavigationService navigationService, IVoucherService voucherService)
        {
            _navigationService = navigationService;
            _voucherService = voucherService;
        }

       public override void Prepare(VoucherDto parameter)
        {
            // Plain string concatenation with the value's default ToString and no format, so a
            // symbol "$" and a total of 150 give "$150".
            TotalCost = parameter.CurrencySymbol + parameter.TotalCost.ToString();
            _voucher = parameter;
            States.Add(new RadioButtonItem {Caption = AppResources.Authorize, Value = "AUTHORIZE"});
            States.Add(new RadioButtonItem { Caption = AppResources.NotAuthorize, Value = "NOT_AUTHORIZE"});

            // Defaults to the first option, "AUTHORIZE", as Authorize does; the save reads Authorize.
            State = States[0];
            
            this.RaiseAllPropertiesChanged();
        }
        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            // Both fields are written before validation, so a blocked save still leaves Details
            // and the choice set on the shared voucher object.
            _voucher.AuthorizeObservations = Details;
            _voucher.Authorization = Authorize;
            // Authorization was just assigned from a non-null bool, so .Value holds here. A
            // rejection with null or empty details shows an alert and aborts, while
            // whitespace-only details pass.
            if (!_voucher.Authorization.Value && string.IsNullOrEmpty(Details))
            {
                await UserDialog.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError,AppResources.Details));
                return;
            }
         
            await ResponseBuilder.ExecuteAsync(async () =>
            {
                await this._voucherService.Save(_voucher);
                return true;
            }, showSuccess: true);
            // Passing _voucher as the close result is what makes the PDF screen's Navigate return
            // non-null and close itself.
            await _navigationService.Close(this, _voucher);
        });

        /// <summary>
        /// Closes without a result, so the caller receives null and treats this as a cancel.
        /// </summary>
        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });
    }
}
