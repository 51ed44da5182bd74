/*
 * Lets the user pick entities from a list passed in through EntityFinderOptions, by tapping, by
 * multi-select or by scanning a QR or Code 128 code, and closes with the chosen list as its
 * navigation result. Prepare must run first, because it fills _allItems, a private copy of the
 * earlier selection (_selectedItems) and the displayed Items. SearchTerm filters Items from
 * _allItems, and reassigning it with its own value refreshes the list after selection flags
 * change. Each way of finishing with a list returns the current session's SelectedItems followed
 * by _selectedItems, with a tapped or scanned item appended last. BuildCallback turns such a
 * result into a property update on another view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZXing;
using Syletix.Mobile.Core.Infraestructure.Services.Models;

namespace Syletix.Mobile.Core.ViewModels
{
    public class EntityFinderViewModel : MvxViewModel<EntityFinderOptions, IList<EntityDto>>
    {
        private readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// Invoked by EnterSelectMultipleCommand with the new Selecting value, so the view can
        /// react to entering or leaving multi-select mode.
        /// </summary>
        public Action<bool> OnLongClickViewCallback;

        public IList<EntityDto> Items { get; set; }
        private IList<EntityDto> _allItems{ get; set; }
        /// <summary>
        /// Clones of the entities chosen before this screen opened; they are matched to _allItems
        /// by Id, not by reference.
        /// </summary>
        private IList<EntityDto> _selectedItems { get; set; }
        private bool _allowDuplicated { get; set; }
        private bool _multiSelect { get; set; }
        private bool _allowUnselect { get; set; }

        private string _searchTerm;
        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;

                if (string.IsNullOrEmpty(_searchTerm))
                {
                    Items = _allItems;
                }
                else
                {
                    // Case-insensitive substring match on Description, the type's Description, a
                    // SupplyDto's PartCode or Key; e.g. "ab" matches a Key "XAB1". Matches are
                    // sorted by Description, while an empty term shows _allItems in its stored
                    // order.
                    Items =
                        _allItems
                            .Where(g => g.Description.ToLower().Contains(_searchTerm.ToLower()) ||
                                        (g.Type != null && g.Type.Description.ToLower().Contains(_searchTerm.ToLower())) ||
                                        (g.GetType().Equals(typeof(Core.Infraestructure.Services.Models.Entity.SupplyDto)) && ((Infraestructure.Services.Models.Entity.SupplyDto)g).PartCode.ToLower().Contains(_searchTerm.ToLower())) ||
                                        (g.Key != null && g.Key.ToLower().Contains(_searchTerm.ToLower())))
                            .OrderBy(x => x.Description)
                            .ToList();
                }

                RaisePropertyChanged(() => SearchTerm);
                RaisePropertyChanged(() => Items);
            }
        }

        private bool _selecting;
        public bool Selecting
        {
            get => _selecting;
            set
            {
                _selecting = value;
                // Every assignment vibrates for 50 ms, whether or not the value changed.
                Vibration.Vibrate(50);

                if (value == false)
                {
                    if (SelectedItems.Count > 0)
                    {
                        foreach (var item in SelectedItems)
                        {
                            item.CurrentlySelected = false;
                        }

                        // Reassigning the current term re-runs the filter and raises Items, so the
                        // cleared highlights redraw.
                        this.SearchTerm = _searchTerm;
                    }

                    // A new collection is assigned, so the session's picks are dropped when
                    // selection mode ends.
                    this.SelectedItems = new ObservableCollection<EntityDto>();
                }
            }
        }

        public ObservableCollection<EntityDto> SelectedItems { get; set; } = new ObservableCollection<EntityDto>();

        public bool ShowQRScanner { get; set; }
        public bool Initialized { get; set; }
        private bool _scanning { get; set; }
        private EntityDto _scanResult { get; set; }
        private Action<List<EntityDto>> _callback { get; set; }

        public EntityFinderViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override void Prepare(EntityFinderOptions entityFinderOptions)
        {
            this._allItems = entityFinderOptions.Items;
            // A null SelectedItems becomes an empty list; cloning keeps removals in
            // ItemSelectedCommand from touching the caller's list.
            this._selectedItems = entityFinderOptions.SelectedItems != null
                ? entityFinderOptions.SelectedItems.Select(e => e.Clone() as EntityDto).ToList()
                : new List<EntityDto>();
            this._multiSelect = entityFinderOptions.MultiSelect;
            this._allowDuplicated = entityFinderOptions.AllowDuplicated;
            this._allowUnselect = entityFinderOptions.AllowUnselect;
            this._callback = entityFinderOptions.Callback;

            foreach (EntityDto selectedEntity in this._selectedItems)
            {
                // Sets Selected on the caller's own entity objects, so the flag stays on them
                // after this screen closes.
                var itemToSelect = this._allItems.FirstOrDefault(x => x.Id == selectedEntity.Id);
                if (itemToSelect != null)
                {
                    itemToSelect.Selected = true;
                }
            }

            this.Items = _allItems.OrderBy(x => x.Description).ToList();
            // Decided from the first item only: the scanner shows when the list is non-empty and
            // item 0 has a Key.
            this.ShowQRScanner = this._allItems.Count > 0 && !string.IsNullOrEmpty(this._allItems[0].Key);
            this.Initialized = true;

            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => ShowQRScanner);
            RaisePropertyChanged(() => Initialized);
        }

        public IMvxAsyncCommand<EntityDto> ItemSelectedCommand
        {
            get
            {
                // A new command is built on each get.
                return new MvxAsyncCommand<EntityDto>(async (EntityDto item) =>
                {
                    if (Selecting)
                    {
                        // In selection mode a tap toggles: e.g. with Id 5 chosen earlier and
                        // AllowUnselect true (the default), the first tap drops Id 5 from
                        // _selectedItems and clears its flags, a second tap adds it to
                        // SelectedItems, and a third removes it again.
                        if (!SelectedItems.Any(w => w.Id == item.Id))
                        {
                            if (_allowUnselect && _selectedItems.Any(x => x.Id == item.Id))
                            {
                                _selectedItems.Remove(_selectedItems.First(x => x.Id == item.Id));
                                item.Selected = false;
                                item.CurrentlySelected = false;
                            }
                            else if (!_selectedItems.Any(x => x.Id == item.Id) || _allowDuplicated)
                            {
                                SelectedItems.Add(item);
                                item.CurrentlySelected = true;
                            }
                        }
                        else if (SelectedItems.Any(w => w.Id == item.Id))
                        {
                            item.CurrentlySelected = false;
                            SelectedItems.Remove(item);
                        }

                        // Refreshes Items so the changed flags redraw.
                        this.SearchTerm = _searchTerm;
                    }
                    else if (!_selectedItems.Any(x => x.Id == item.Id) || _allowDuplicated)
                    {
                        await _navigationService.Close(
                            this,
                            SelectedItems.ToList().Concat(_selectedItems).Concat(new List<EntityDto> { item }).ToList());
                    }
                });
            }
        }

        public IMvxCommand EnterSelectMultipleCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    if (_multiSelect)
                    {
                        // Toggles the mode; the command does nothing when MultiSelect was not
                        // requested.
                        this.Selecting = Selecting == false;
                        OnLongClickViewCallback?.Invoke(Selecting);
                    }
                });
            }
        }

        public IMvxCommand ScanQR
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Stays true until a code matches, and ViewAppeared returns no scan result
                    // while it is true.
                    _scanning = true;
                    var scanner = new ZXing.Mobile.MobileBarcodeScanner
                    {
                        UseCustomOverlay = false,
                    };

                    scanner.ScanContinuously(new ZXing.Mobile.MobileBarcodeScanningOptions()
                    {
                        PossibleFormats = new List<ZXing.BarcodeFormat>
                        {
                            ZXing.BarcodeFormat.QR_CODE,
                            ZXing.BarcodeFormat.CODE_128
                        }
                    }, (Result result) =>
                    {
                        if (result != null && !String.IsNullOrEmpty(result.Text))
                        {
                            string text = result.Text;

                            // For a code that carries a query string, only the text after the
                            // first "?key=" is kept; e.g. "item?key=A1" becomes "A1", which must
                            // equal an entity's Key exactly, case included.
                            if (text.Contains("?key="))
                            {
                                text = text.Split("?key=")[1];
                            }

                            var entity =
                                _allItems
                                    .FirstOrDefault(x => x.Key == text);
                            // Codes with no matching Key, and without AllowDuplicated codes of
                            // earlier picks, are ignored and scanning continues.
                            if (entity != null && (!_selectedItems.ToList().Exists(x => x.Id == entity.Id) || _allowDuplicated))
                            {
                                _scanning = false;
                                scanner.Cancel();
                                // The match is stored, not returned here; ViewAppeared completes
                                // it once the screen shows again after the scanner closes.
                                _scanResult = entity;
                            }
                        }
                    });
                });
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if (!_scanning && _scanResult != null)
            {
                List<EntityDto> itemsToReturn = SelectedItems.ToList().Concat(_selectedItems).Concat(
                    new List<EntityDto>() { _scanResult }).ToList();
                // Cleared before closing so a later appearance can't return the same scan twice.
                _scanResult = null;

                _navigationService.Close(this, itemsToReturn);
            }
        }

        public IMvxAsyncCommand ConfirmCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Returns this session's picks followed by the earlier ones; with no new picks
                    // this is the earlier selection alone.
                    await _navigationService.Close(
                            this,
                            SelectedItems.ToList().Concat(_selectedItems).ToList());
                });
            }
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Closes without a result list, unlike the other ways of finishing.
                    await _navigationService.Close(this);
                });
            }
        }

        /// <summary>
        /// Creates a handler that stores a non-empty result through setter and raises propertyName
        /// on viewModel; a null or empty list is ignored, so the property is left unchanged.
        /// </summary>
        public static Action<IList<EntityDto>> BuildCallback(
            MvxViewModel viewModel,
            string propertyName,
            Action<IList<EntityDto>> setter)
        {
            return async entity =>
            {
                if (entity != null && entity.Count > 0)
                {
                    setter(entity);
                    await viewModel.RaisePropertyChanged(propertyName);
                }
            };
        }
    }

    /// <summary>
    /// Settings for one EntityFinderViewModel, read in Prepare; by default the selection is empty,
    /// one item is picked, duplicates are refused and unselecting is allowed.
    /// </summary>
    public class EntityFinderOptions
    {
        public IList<EntityDto> Items { get; set; }
        public IList<EntityDto> SelectedItems { get; set; } = new List<EntityDto>();
        public bool MultiSelect { get; set; } = false;
        public bool AllowDuplicated { get; set; } = false;
        public bool AllowUnselect { get; set; } = true;
        public bool ShouldUseCallback { get; set; } = false;
        public Action<IList<EntityDto>> Callback { get; set; }

        public EntityFinderOptions(
            IList<EntityDto> Items)
        {
            this.Items = Items;
        }

        public EntityFinderOptions(
            IList<EntityDto> Items, bool MultiSelect)
        {
            this.Items = Items;
            this.MultiSelect = MultiSelect;
        }

        /// <summary>
        /// A null SelectedItems passed here is accepted, because Prepare substitutes an empty list.
        /// </summary>
        public EntityFinderOptions(
            IList<EntityDto> Items, IList<EntityDto> SelectedItems)
        {
            this.Items = Items;
            this.SelectedItems = SelectedItems;
        }

        public EntityFinderOptions(
            IList<EntityDto> Items, IList<EntityDto> SelectedItems, bool MultiSelect)
        {
            this.Items = Items;
            this.SelectedItems = SelectedItems;
            this.MultiSelect = MultiSelect;
        }

        public EntityFinderOptions(
            IList<EntityDto> Items, IList<EntityDto> SelectedItems, bool MultiSelect, bool AllowDuplicated)
        {
            this.Items = Items;
            this.SelectedItems = SelectedItems;
            this.MultiSelect = MultiSelect;
            this.AllowDuplicated = AllowDuplicated;
        }
    }
}
