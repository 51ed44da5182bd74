/*
 * Shows the work order list, filtered in memory by a free-text search term or by the asset read
 * from a scanned QR or Code 128 barcode. LoadWorkOrders fills _allItems and resets SearchTerm to
 * empty, and that setter rebuilds Items, so every filter path runs through it. A successful scan
 * stores the linked work order ids in _filteredWorkOrders, sets _qrRead and re-runs the setter.
 * ViewAppeared reloads only while ScanningQR is false, and forced sync and the filter page both
 * end in a reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrder;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZXing.Mobile;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.WorkOrder
{

    public class WorkOrderListViewModel : MvxViewModel, ISynchronizableViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IWorkOrderService _workOrderService;
        private readonly IAssetService _assetService;
        private readonly ILabelService _labelService;

        /// <summary>
        /// Key of the last asset found by a scan; once set, every later empty search, including
        /// after reloads, is limited to _filteredWorkOrders.
        /// </summary>
        private string _qrRead;
        private string _searchTerm;
        /// <summary>
        /// Cleared by every SearchTerm assignment and by a scan that finds no asset; while true,
        /// ViewAppeared skips the reload.
        /// </summary>
        public bool ScanningQR { get; set; }

        /// <summary>
        /// Starts as an empty DTO so bindings and the not-found toast have an object before
        /// Initialize replaces it.
        /// </summary>
        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();

        public WorkOrderListViewModel(IMvxNavigationService navigationService,
            IWorkOrderService workOrderService,
            IAssetService assetService,
            ILabelService labelService)
        {
            _navigationService = navigationService;
            _workOrderService = workOrderService;
            _assetService = assetService;
            _labelService = labelService;
        }

        /// <summary>
        /// Ids of work orders tied to the scanned asset, read only when _qrRead is non-empty.
        /// </summary>
        private IList<int> _filteredWorkOrders { get; set; }
        private IList<WorkOrderListItem> _allItems { get; set; }


        public ObservableCollection<WorkOrderListItem> Items { get; set; }

        public string SearchTerm {
            get { return _searchTerm; }
            set
            {
                _searchTerm = value;
                // Before the first load _allItems is null, so the list stays empty.
                if (_allItems != null)
                {
                    if (string.IsNullOrEmpty(_searchTerm))
                    {
                        // Example: after scanning an asset linked to work orders 4 and 9, an empty
                        // search shows only items 4 and 9.
                        if (!string.IsNullOrEmpty(_qrRead))
                        {
                            Items = new ObservableCollection<WorkOrderListItem>(_allItems.Where(
                                g => _filteredWorkOrders.Count(a => a == g.Id) > 0
                            ));
                        }
                        else
                        {
                            Items = new ObservableCollection<WorkOrderListItem>(_allItems);
                        }

                    }
                    else
                    {
                        // Case-insensitive substring match over assets, layout, number and asset
                        // types, plus state and details when not null; this branch ignores the QR
                        // filter. Example: "pump" matches an item whose Assets is "Main Pump".
                        Items = new ObservableCollection<WorkOrderListItem>(
                                    _allItems.Where(
                                        g =>
                                            g.Assets.ToLower().Contains(_searchTerm.ToLower()) ||
                                            g.Layout.ToLower().Contains(_searchTerm.ToLower()) ||
                                            g.Number.ToString().ToLower().Contains(_searchTerm.ToLower()) ||
                                            g.AssetTypes.ToLower().Contains(_searchTerm.ToLower())||
                                            (g.StateDescription != null && g.StateDescription.ToLower().Contains(_searchTerm.ToLower())) ||
                                            (g.Details != null && g.Details.ToLower().Contains(_searchTerm.ToLower()))
                                    )
                                );
                    }
                }
                else
                {
                    Items = new ObservableCollection<WorkOrderListItem>();
                }


                // Any filter change clears the flag, so the next ViewAppeared reloads the list.
                ScanningQR = false;
                // Items is replaced rather than changed in place, so raising its change is what
                // makes the view show the new collection.
                RaisePropertyChanged(() => SearchTerm);
                RaisePropertyChanged(() => Items);
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            var currentLabels = await _labelService.Get().ConfigureAwait(false);
            Labels = currentLabels;
            await RaisePropertyChanged(() => Labels);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            if (!ScanningQR)
            {
                // Fire-and-forget; ViewAppeared does not wait for the load.
                LoadWorkOrders.Execute();
            }
        }

        /// <summary>
        /// A new command is built on every access of the property.
        /// </summary>
        public IMvxAsyncCommand LoadWorkOrders =>
            new MvxAsyncCommand(async () =>
            {
                var result = await ResponseBuilder.ExecuteAsync(async () =>
                {
                    return await _workOrderService.GetList();
                });

                // A null result becomes an empty list, so the setter takes its non-null branch.
                _allItems = result ?? new List<WorkOrderListItem>();
                // Assigning the empty string re-runs the setter on the fresh data; typed search
                // text is dropped, but a scanned asset filter still applies.
                SearchTerm = "";
                await RaisePropertyChanged(() => Items);
            });

        public bool IsBusy { get; set; }

        public IMvxAsyncCommand ForceSynchronizationCommand =>
            new MvxAsyncCommand(async () =>
            {
                // While true, item selection, scanning and the filter page do nothing.
                IsBusy = true;
                var result = await ResponseBuilder.ExecuteAsync(async () =>
                {
                    // The sync result is not inspected; the list reloads whatever the outcome.
                    return await _workOrderService.Synchronize(forceSync: true);
                });
                await LoadWorkOrders.ExecuteAsync();
                IsBusy = false;
                await RaisePropertyChanged(() => IsBusy);
            });

        public IMvxAsyncCommand<WorkOrderListItem> ItemSelectedCommand =>
            new MvxAsyncCommand<WorkOrderListItem>(async (item) =>
            {
                // Taps are ignored while a forced sync runs.
                if (IsBusy) return;
                await _navigationService.Navigate<WorkOrderViewModel, WorkOrderListItem>(item);
            });

        public IMvxAsyncCommand ScanQRCommand =>
            new MvxAsyncCommand(async () =>
            {
                if (!IsBusy)
                {
                    MobileBarcodeScanner scanner = new MobileBarcodeScanner();
                    scanner.UseCustomOverlay = false;
                    var result = await scanner.Scan(new ZXing.Mobile.MobileBarcodeScanningOptions()
                    {
                        PossibleFormats = new List<ZXing.BarcodeFormat>()
                        {
                            ZXing.BarcodeFormat.QR_CODE,
                            ZXing.BarcodeFormat.CODE_128
                        }
                    });

                    if (result != null && !string.IsNullOrEmpty(result.Text))
                    {
                        string qrRead = result.Text;
                        // The payload may carry the key as a query value; only the text after the
                        // first "?key=" is kept, so "x?key=AB12" yields "AB12".
                        if (qrRead.Contains("?key="))
                        {
                            qrRead = qrRead.Split("?key=")[1];
                        }
                        var asset = await _assetService.GetByKey(qrRead);
                        if (asset != null)
                        {
                            var filteredWorkOrders = await _workOrderService.GetWorkOrderIdByAssetId(asset.Id);
                            _filteredWorkOrders = filteredWorkOrders;
                            _qrRead = asset.Key;
                            // Re-assigning the current term re-runs the setter; with an empty term
                            // the id filter applies, and with text the text search takes over.
                            SearchTerm = _searchTerm;
                        }
                        else
                        {
                            // No asset for that key: a three-second orange toast names the asset
                            // label.
                            ScanningQR = false;
                            UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldNotFound, Labels.Asset))
                                .SetDuration(3000)
                                .SetBackgroundColor(System.Drawing.Color.Orange)
                            );
                        }
                    }
                }
            });

        public IMvxAsyncCommand FilterWorkOrderCommand =>
            new MvxAsyncCommand(async () =>
            {
                if (IsBusy) return;
                // The filter page returns a string; only a non-empty result triggers a reload, and
                // null or empty leaves the list as it is.
                var filter = await _navigationService.Navigate<WorkOrderFilterViewModel, object, string>(new object { });
                if (!string.IsNullOrEmpty(filter))
                {
                    LoadWorkOrders.Execute();
                }
            });
    }
}
