/*
 * Shows a list of checklists that can be narrowed by a typed search term or by a scanned asset
 * code. LoadChecklists fetches every item into _allItems and then resets SearchTerm, whose setter
 * rebuilds Items from _allItems. ScanQRCommand resolves the scanned code to an asset, stores that
 * asset's checklist ids and key, and re-runs the same setter. Selecting an item loads its details,
 * pre-filter and assets and navigates to the details view. Initialize supplies Labels, used in the
 * scan failure toast, and the option that decides which id lookup a scan uses.
 */
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Checklist;
using Syletix.Mobile.Core.Localization;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using ZXing.Mobile;
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using User = Syletix.Mobile.Core.Infraestructure.Services.Models.User;

namespace Syletix.Mobile.Core.ViewModels
{
    public class ChecklistListViewModel : MvxViewModel, ISynchronizableViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IChecklistService _checklistService;
        private readonly IAssetService _assetService;
        private readonly ILabelService _labelService;
        private readonly IUserService _userService;
        /// <summary>
        /// Null unless the user's system options hold an enabled MobileChecklistNotFinishedFilter
        /// entry; when set, a scan lists only the asset's not-finished checklists.
        /// </summary>
        private SystemConfigurationDto _checklistNotFinishedFilterConfiguration;

        /// <summary>
        /// Key of the last asset found by a scan; nothing here clears it, so an empty search term
        /// keeps filtering by that asset's checklists.
        /// </summary>
        private string _qrRead;
        private string _searchTerm;
        /// <summary>
        /// ViewAppeared reloads the list only while this is false; the SearchTerm setter and a
        /// failed asset lookup reset it to false.
        /// </summary>
        public bool ScanningQR;

        private IList<ChecklistListItem> _allItems { get; set; } = new List<ChecklistListItem>();
        public ObservableCollection<ChecklistListItem> Items { get; set; }
        /// <summary>
        /// Null until a scan finds an asset; the setter reads it only when _qrRead is set, and both
        /// are assigned together in ScanQRCommand.
        /// </summary>
        private IList<int> _checklists { get; set; }

        public string SearchTerm
        {
            get
            {
                return _searchTerm;
            }
            set
            {
                _searchTerm = value;
                // Three cases: a typed term filters by text, an empty term after a scan filters by
                // the scanned asset, and otherwise every item is shown.
                if (string.IsNullOrEmpty(_searchTerm))
                {
                    if (!string.IsNullOrEmpty(_qrRead))
                    {
                        // Keeps items whose Id appears in _checklists, e.g. ids {3, 7} over items
                        // 3, 5 and 7 leave 3 and 7.
                        Items = new ObservableCollection<ChecklistListItem>(_allItems.Where(g => _checklists.Count(a => a == g.Id) > 0));
                    }
                    else
                    {
                        Items = new ObservableCollection<ChecklistListItem>(_allItems);
                    }
                }
                else
                {
                    // Case-insensitive substring match on Number or Description, ignoring any
                    // scanned asset, e.g. term "12" matches Number 120 and a description "Area
                    // 12".
                    Items = new ObservableCollection<ChecklistListItem>(_allItems.Where(g => g.Number.ToString().ToLower().Contains(_searchTerm.ToLower()) || g.Description.ToLower().Contains(_searchTerm.ToLower())));
                }
                ScanningQR = false;
                RaisePropertyChanged(() => SearchTerm);
                // Items is replaced rather than changed in place, so bindings only see the new
                // list through this notification.
                RaisePropertyChanged(() => Items);
            }
        }

        public LabelConfigurationDto Labels { get; set; }

        public ChecklistListViewModel(IMvxNavigationService navigationService, IChecklistService chceklistService, 
            IAssetService assetService, ILabelService labelService, IUserService userService)
        {
            _navigationService = navigationService;
            _checklistService = chceklistService;
            _assetService = assetService;
            _labelService = labelService;
            _userService = userService;
        }

        public override async Task Initialize()
        {
            Labels = await this._labelService.Get();
            var loginResponse = await _userService.Get();
            _checklistNotFinishedFilterConfiguration = loginResponse.SystemOptions.FirstOrDefault(x =>
                x.Id == User.SystemParameter.MobileChecklistNotFinishedFilter && x.Enabled);
        }
        /// <summary>
        /// Skipped while ScanningQR is true so that the list is not reloaded.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            if (!ScanningQR)
                LoadChecklists.Execute();
        }

        public IMvxAsyncCommand LoadChecklists
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var response = await ResponseBuilder.ExecuteAsync(() =>
                    {
                        return _checklistService.GetList();
                    });

                    // A null response leaves an empty list instead of a null one.
                    _allItems = response ?? new List<ChecklistListItem>();
                    // Assigning an empty term runs the setter, which rebuilds Items; after an
                    // earlier scan the list stays filtered by that asset.
                    SearchTerm = string.Empty;
                    await RaisePropertyChanged(() => Items);
                });
            }
        }

        public bool IsBusy { get; set; }

        public IMvxAsyncCommand ForceSynchronizationCommand => new MvxAsyncCommand(async () =>
        {
            // While true, ItemSelectedCommand and ScanQRCommand do nothing.
            this.IsBusy = true;
            var response = await ResponseBuilder.ExecuteAsync(() =>
            {
                return _checklistService.Synchronize(true);
            });
            // Reloads after synchronizing so the list reflects the synchronized data.
            await LoadChecklists.ExecuteAsync();
            this.IsBusy = false;
            await RaisePropertyChanged(() => IsBusy);
        });

        public IMvxAsyncCommand<ChecklistListItem> ItemSelectedCommand
        {
            get
            {
                return new MvxAsyncCommand<ChecklistListItem>(async (item) =>
                {
                    if (!this.IsBusy)
                        try
                        {
                            var checklist = await this._checklistService.GetById(item.Id);
                            // The QR key is passed only when no text term is typed, so the
                            // asset-specific pre-filter applies only while the list is in
                            // scan-filter mode; with no scan, _qrRead is null and GetPreFilter is
                            // used.
                            checklist.QRKey = (string.IsNullOrEmpty(this.SearchTerm) ? this._qrRead : null);
                            var preFilter = 
                                string.IsNullOrEmpty(checklist.QRKey) ? 
                                await this._checklistService.GetPreFilter(checklist.Id, checklist.Year, checklist.Month) :
                                await this._checklistService.GetPreFilterByQRKey(checklist.Id, checklist.QRKey, checklist.Year, checklist.Month);
                            var checklistModel = new ChecklistModelDto()
                            {
                                Checklist = checklist,
                                PreFilter = preFilter,
                                Assets = await this._checklistService.GetAssets(checklist.Id),
                            };
                            await this._navigationService.Navigate<ChecklistDetailsViewModel, ChecklistModelDto>(checklistModel);
                        }
                        catch (Exception ex)
                        {
                            // Any failure while loading the checklist, its pre-filter or assets,
                            // or while navigating, ends here with a toast instead of navigation.
                            Logger.Instance.LogError(ex, "Error in ChecklistService");
                            UserDialogs.Instance.Toast(new ToastConfig(AppResources.RetrieveDataError)
                            .SetDuration(3000)
                            .SetBackgroundColor(System.Drawing.Color.Orange));
                        }
                });
            }
        }

        public IMvxAsyncCommand ScanQRCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (!IsBusy)
                    {
                        MobileBarcodeScanner scanner = new MobileBarcodeScanner();
                        scanner.UseCustomOverlay = false;
                        var scanResult = await scanner.Scan(new ZXing.Mobile.MobileBarcodeScanningOptions()
                        {
                            PossibleFormats = new List<ZXing.BarcodeFormat>()
                            {
                                ZXing.BarcodeFormat.QR_CODE,
                                ZXing.BarcodeFormat.CODE_128
                            },
                        });

                        if (scanResult != null && !String.IsNullOrEmpty(scanResult.Text))
                        {
                            var qrText = scanResult.Text;
                            // For a code such as "x?key=ABC" only "ABC" is used as the asset key;
                            // text without the marker is used whole.
                            if (qrText.Contains("?key="))
                            {
                                qrText = qrText.Split("?key=")[1];
                            }
                            var asset = await _assetService.GetByKey(qrText);
                            if (asset != null)
                            {
                                // The enabled filter option from Initialize chooses between
                                // not-finished checklists and all checklists for the asset.
                                if (_checklistNotFinishedFilterConfiguration != null)
                                    this._checklists = await _checklistService.GetChecklistIdNotFinished(asset.Id);
                                else
                                    this._checklists = await this._checklistService.GetChecklistIdByAssetId(asset.Id);
                                // Stores the key returned by the asset service, not the raw
                                // scanned text.
                                this._qrRead = asset.Key;
                                // Re-assigning the current term re-runs the setter's filtering; if
                                // a text term is typed, the text filter still takes precedence
                                // over the scanned asset.
                                this.SearchTerm = _searchTerm;
                            }
                            else
                            {
                                // An unknown code leaves the previous scan filter and list
                                // unchanged and only shows a toast naming the asset label.
                                this.ScanningQR = false;
                                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldNotFound, Labels.Asset))
                                .SetDuration(3000)
                                .SetBackgroundColor(System.Drawing.Color.Orange));
                            }
                        }
                    }
                });
            }
        }
    }
}
