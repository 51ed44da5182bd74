/*
 * Shows the voucher list, reloads it each time the view appears and filters it locally by search
 * text. LoadVouchers fetches the list through the voucher service, stores it in _allItems and sets
 * SearchTerm to empty. Because the SearchTerm setter rebuilds Items from _allItems, every load
 * also clears the user's filter. ForceSynchronizationCommand runs a forced sync and then a reload,
 * and IsBusy makes ItemSelectedCommand ignore taps in the meantime. Selecting a voucher checks
 * connectivity, fetches the full voucher by id and opens the PDF screen with it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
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
using ToastConfig = Acr.UserDialogs.ToastConfig;

namespace Syletix.Mobile.Core.ViewModels
{
    public class VoucherListViewModel : MvxViewModel, ISynchronizableViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IVoucherService _voucherService;
        /// <summary>
        /// Holds the full unfiltered list; SearchTerm rebuilds Items from it, and it stays empty
        /// until the first load completes.
        /// </summary>
        private IList<VoucherListItem> _allItems { get; set; } = new List<VoucherListItem>();
        private string _searchTerm;
        
        public VoucherListViewModel(IMvxNavigationService navigationService, IUserService userService, IVoucherService voucherService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _voucherService = voucherService;
        }

        /// <summary>
        /// Only runs the base initialization; loading happens in ViewAppeared, so it repeats
        /// whenever the screen is shown again.
        /// </summary>
        public override async Task Initialize()
        {
            await  base.Initialize();

        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Execute starts the async load without awaiting it, so ViewAppeared returns before
            // the list arrives.
            LoadVouchers.Execute();
        }

        /// <summary>
        /// Null until SearchTerm is first assigned, which LoadVouchers does after its fetch.
        /// </summary>
        public ObservableCollection<VoucherListItem> Items { get; set; }

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;
                // An empty or null term copies the whole list into a new collection rather than
                // reusing _allItems.
                if (string.IsNullOrEmpty(_searchTerm))
                {
                    Items = new ObservableCollection<VoucherListItem>(_allItems);
                }
                else
                {
                    // A case-insensitive substring match on either the number's text or the
                    // voucher type, so the term "12" matches vouchers numbered 12 and 512 and any
                    // type containing "12".
                    Items = new ObservableCollection<VoucherListItem>(_allItems
                        .Where(g => g.Number.ToString().ToLower().Contains(_searchTerm.ToLower())
                                    || g.VoucherType.ToLower().Contains(_searchTerm.ToLower())));
                }

                RaisePropertyChanged(() => SearchTerm);
                RaisePropertyChanged(() => Items);
            }
        }

        public IMvxAsyncCommand LoadVouchers =>
            new MvxAsyncCommand( async () =>
            {
                var items = await ResponseBuilder.ExecuteAsync(() => this._voucherService.GetList());
                // A null result becomes an empty list, so the filter and the view always have a
                // list to work on.
                _allItems = items ?? new List<VoucherListItem>();
                // Going through the setter rebuilds Items and raises its change, so the raise on
                // the next line is a second notification of the same value.
                this.SearchTerm = "";
                await RaisePropertyChanged(() => Items);

            });
        /// <summary>
        /// Has no change notification of its own; the view hears about it only from the raise at
        /// the end of the forced sync.
        /// </summary>
        public bool IsBusy { get ; set; }
        
        public IMvxAsyncCommand ForceSynchronizationCommand => new MvxAsyncCommand(async () =>
        {
            IsBusy = true;
            // Sync runs and completes before the reload, so the reloaded list reflects the
            // synchronized data.
            await ResponseBuilder.ExecuteAsync(() => this._voucherService.Synchronize(forceSync: true));
            await LoadVouchers.ExecuteAsync(null);
            IsBusy = false;
            await RaisePropertyChanged(() => IsBusy);
        });
        
        public IMvxAsyncCommand<VoucherListItem> ItemSelectedCommand => new MvxAsyncCommand<VoucherListItem>(async item =>
        {
            // Dont do anything if servide is busy
            if (IsBusy) return;
            // Connectivity is checked before GetById, so without a connection no fetch is
            // attempted and the list stays open.
            if (!Utils.HasInternetConnection())
            {
                UserDialogs.Instance.Toast(new ToastConfig(AppResources.NoInternetConnectionDetected)
                    .SetDuration(3000)
                    .SetBackgroundColor(System.Drawing.Color.Orange));
                return;
            }
            var voucher = await this._voucherService.GetById(item.Id);
            // The voucher from GetById is passed as it is, and the PDF screen reads its Id in
            // Initialize.
            await this._navigationService.Navigate<VoucherAuthorizationPDFViewModel, VoucherDto>(voucher);

        });
    }
}
