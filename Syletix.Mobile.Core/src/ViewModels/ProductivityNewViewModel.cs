/*
 * Drives a screen for creating, or viewing and editing, a productivity record that holds a stop
 * reason, an optional failure, an inactivity time with time code, a movement, a set of assets and
 * observations. Prepare stores the incoming list item (null means a new record) and sets the
 * title. Initialize then loads labels and the current user, and either fetches the stored record
 * or builds a new one. It allows editing only when no work order is attached. The finder commands
 * fill the selections, the remove and undo commands maintain the asset list, and SaveCommand
 * validates the fields and hands the record to SaveAction before closing.
 */
using Acr.UserDialogs;

using MvvmCross.Commands;
using MvvmCross.Navigation;

using Syletix.Mobile.Core.SyleBex.ViewModel;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.ProductivityNew;
using Syletix.Mobile.Core.Localization;
using Xamarin.Essentials;
using SyleBex.ViewModel;
using MvvmCross.ViewModels;

namespace Syletix.Mobile.Core.ViewModels
{
    public class ProductivityNewViewModel : BaseViewModel<ProductivityNewListItem>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IUserService _userService;
        private readonly IParameterService _parameterService;
        private readonly IProductivityNewService _productivityNewService;
        private readonly IAssetService _assetService;
        private readonly ILabelService _labelService;

        /// <summary>
        /// Null for a new record; otherwise its Id is used to fetch the full record and its Number
        /// builds the title.
        /// </summary>
        private ProductivityNewListItem _productivityNewListItem;
        /// <summary>
        /// The record being edited, either fetched or newly built in Initialize. SaveAction writes
        /// the editable fields onto this same object, so fields the screen never touches, such as
        /// Number, CreatedDate, Informant and WorkOrder, are sent back unchanged.
        /// </summary>
        private ProductivityNewDto _productivityNew;

        private UserDto User { get; set; }

        /// <summary>
        /// Stays null until Initialize runs; every guarded command does nothing while it is null or
        /// false.
        /// </summary>
        public bool? CanEdit { get; set; }
        public string Title { get; set; }
        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();
        
        public string AssetsLabel => Labels.Assets;
        public int Number { get; set; }
        public string Petitioner { get; set; }
        public string CreatedDate { get; set; } = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        public EntityDto SelectedStopReason { get; set; }
        public EntityDto SelectedFailure { get; set; }
        public double InactivityTime { get; set; }
        public EntityDto SelectedTimeCode { get; set; }
        public EntityDto SelectedMovement { get; set; }

        /// <summary>
        /// Holds the assets in the order they were added; all edits go through this list and are
        /// followed by a change notification for SelectedAssets.
        /// </summary>
        private IList<EntityDto> _selectedAssets { get; set; } = new List<EntityDto>();
        /// <summary>
        /// Each read builds a new collection sorted by Description, so any index the view reports
        /// refers to this sorted order and not to _selectedAssets.
        /// </summary>
        public ObservableCollection<EntityDto> SelectedAssets => new ObservableCollection<EntityDto>(_selectedAssets.OrderBy(x => x.Description));

        /// <summary>
        /// Stays null until the first swipe removal; it holds the removed items so UndoCommand can
        /// restore them.
        /// </summary>
        private IList<EntityDto> _deletedItems { get; set; }
        public string Observations { get; set; }

        public ProductivityNewViewModel(IMvxNavigationService navigationService,
            IParameterService parameterService,
            IAssetService assetService,
            IProductivityNewService productivityNewService,
            IUserService userService,
            ILabelService labelService)
        {
            _navigationService = navigationService;
            _userService = userService;
            _parameterService = parameterService;
            _assetService = assetService;
            _productivityNewService = productivityNewService;
            _labelService = labelService;
        }

        public override void Prepare(ProductivityNewListItem parameter)
        {
            _productivityNewListItem = parameter;

            // Labels are loaded without awaiting so the view can show them early; Initialize
            // fetches them again and awaits the result.
            MvxNotifyTask.Create(async () =>
            {
                Labels = await _labelService.Get();
                await RaisePropertyChanged(() => Labels);
            });

            // For example, an item with Number 15 gives the acronym followed by " #15"; a null
            // item or a Number of 0 gives the generic title.
            Title = _productivityNewListItem != null && _productivityNewListItem.Number > 0
                ? $"{AppResources.ProductivityNewAcronym} #{_productivityNewListItem.Number}"
                : AppResources.ProductivityNew;
            RaisePropertyChanged(() => Title);
        }

        public override async Task Initialize()
        {
            Labels = await _labelService.Get();
            User = await _userService.Get();

            if (_productivityNewListItem != null)
            {
                _productivityNew = await ResponseBuilder.ExecuteAsync(() => _productivityNewService.GetById(_productivityNewListItem.Id));
                Number = _productivityNew.Number;
                Petitioner = _productivityNew.Informant.Description;
                CreatedDate = _productivityNew.CreatedDate.ToString("dd/MM/yyyy HH:mm:ss");
                InactivityTime = _productivityNew.InactivityTime;
                SelectedTimeCode = _productivityNew.TimeCode;
                // Copies the assets into a separate list, so later removals do not change the
                // record's own list until SaveAction replaces it.
                this._selectedAssets = _productivityNew.Assets.ToList<EntityDto>();
                SelectedFailure = _productivityNew.Failure;
                SelectedMovement = _productivityNew.Movement;
                SelectedStopReason = _productivityNew.StopReason;
                Observations = _productivityNew.Observations;
            }
            else
            {
                // For a new record, the current user's staff entry becomes both the displayed
                // petitioner and the record's Informant.
                Petitioner = User.Staff.Description;
                _productivityNew = new ProductivityNewDto { CreatedDate = DateTime.Now, Informant = User.Staff };
            }

            // A record already linked to a work order becomes read-only, and all editing commands
            // are disabled.
            CanEdit = _productivityNew.WorkOrder == null;

            if (CanEdit != null)
            {
                // On Android a read-only record also turns off swiping for each asset; the lambda
                // sets the flag on the existing objects and then rebuilds the list.
                if (CanEdit == false && DeviceInfo.Platform == DevicePlatform.Android)
                    _selectedAssets = _selectedAssets.Select(x => { x.CanBeSwiped = false; return x; }).ToList();
            }

            // A single notification for every property, because Initialize sets many properties
            // without raising change events for them.
            await RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// The getter returns a new command on each read. Each finder command follows the same
        /// pattern: it loads one parameter group, opens the entity finder and keeps only the first
        /// entry returned.
        /// </summary>
        public ICommand FindReasonCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit != null)
            {
                if ((bool)CanEdit)
                {
                    List<ParameterDto> reasons = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("MP"));
                    IList<EntityDto> selectedReason = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(reasons.Select(x => x as EntityDto).ToList()));
                    // If the finder returns null or an empty list, the selection becomes null,
                    // which clears any earlier choice.
                    SelectedStopReason = selectedReason?.FirstOrDefault();
                    await RaisePropertyChanged(() => SelectedStopReason);
                }
            }
        });

        public ICommand FindFailureCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit != null)
            {
                if ((bool)CanEdit)
                {
                    List<ParameterDto> reasons = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("CF"));
                    IList<EntityDto> selectedReason = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(reasons.Select(x => x as EntityDto).ToList()));
                    SelectedFailure = selectedReason?.FirstOrDefault();
                    await RaisePropertyChanged(() => SelectedFailure);
                }
            }
        });

        public ICommand FindTimeCodeCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit != null)
            {
                if ((bool)CanEdit)
                {
                    List<ParameterDto> timeCodes = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("TI"));
                    IList<EntityDto> selectedReason = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(timeCodes.Select(x => x as EntityDto).ToList()));
                    SelectedTimeCode = selectedReason?.FirstOrDefault();
                    await RaisePropertyChanged(() => SelectedTimeCode);
                }
            }
        });

        public ICommand FindMovementCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit != null)
            {
                if ((bool)CanEdit)
                {
                    List<ParameterDto> movements = await ResponseBuilder.ExecuteAsync(() => _parameterService.GetAll("TD"));
                    IList<EntityDto> selectedReason = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(movements.Select(x => x as EntityDto).ToList()));
                    SelectedMovement = selectedReason?.FirstOrDefault();
                    await RaisePropertyChanged(() => SelectedMovement);
                }
            }
        });

        public ICommand FindEquipmentCommand => new MvxAsyncCommand(async () =>
        {
            if (CanEdit != null)
            {
                if ((bool)CanEdit)
                {
                    List<AssetDto> assets = await ResponseBuilder.ExecuteAsync(() => _assetService.GetAll(false, null));
                    // The current assets are passed in as the preselected items, and the final
                    // argument marks this finder call differently from the single-pick finders
                    // above.
                    IList<EntityDto> selectedEquipment = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(new EntityFinderOptions(assets.Select(x => x as EntityDto).ToList(), _selectedAssets, true));
                    // The finder's result replaces the whole selection, since the current
                    // _selectedAssets are passed in as the preselected items; a null result keeps
                    // the current selection.
                    this._selectedAssets = selectedEquipment ?? _selectedAssets;
                    await RaisePropertyChanged(() => SelectedAssets);
                }
            }
        });

        /// <summary>
        /// The index points into the sorted SelectedAssets. For example, if _selectedAssets is [B,
        /// A], index 0 resolves to A, which is then removed by reference from the backing list.
        /// </summary>
        public IMvxAsyncCommand<int> ItemSelectedCommand => new MvxAsyncCommand<int>(async (index) =>
        {
            if (CanEdit != null)
            {
                if ((bool)CanEdit)
                {
                    if (await UserDialogs.Instance.ConfirmAsync(AppResources.DeleteMessage, AppResources.DeleteTitle, AppResources.DeleteYes, AppResources.DeleteNo))
                    {
                        EntityDto item = SelectedAssets[index];
                        _selectedAssets.Remove(item);
                        await RaisePropertyChanged(() => SelectedAssets);
                    }
                }
            }
        });

        /// <summary>
        /// This command has no CanEdit check and no confirmation prompt; it records the item so
        /// UndoCommand can put it back.
        /// </summary>
        public IMvxCommand<EntityDto> RemoveItemCommand => new MvxCommand<EntityDto>(delegate (EntityDto item)
        {
            if (_deletedItems is null)
                _deletedItems = new List<EntityDto>();
            _deletedItems.Add(item);
            
            _selectedAssets.Remove(item);
            RaisePropertyChanged(() => SelectedAssets);
        });

        public IMvxCommand<int> UndoCommand => new MvxCommand<int>(delegate (int id)
        {
            // Expects an earlier RemoveItemCommand for an item with this Id. The restored item is
            // appended to the backing list, but the sorted view puts it back in its position.
            EntityDto item = _deletedItems.First(x => x.Id == id);
            _deletedItems.Remove(item);
            _selectedAssets.Add(item);
            RaisePropertyChanged(() => SelectedAssets);
        });

        public IMvxAsyncCommand SaveCommand => new MvxAsyncCommand(async () =>
        {
            // Checks run in this order, and only the first failure is reported, as an orange toast
            // shown for 3000 ms. For example, an InactivityTime of 0 reports the time error even
            // when other fields are also empty. SelectedFailure is optional and is not checked.
            if (InactivityTime <= 0)
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldLesserEqual0Error, AppResources.Time)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }
            if (SelectedTimeCode == null)
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.TimeUnit)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }
            if (SelectedStopReason == null)
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Reason)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }
            if (SelectedMovement == null)
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, AppResources.Movement)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }

            // The message uses the configurable assets label from Labels instead of a fixed
            // resource string.
            if (_selectedAssets.Count == 0)
            {
                UserDialogs.Instance.Toast(new ToastConfig(string.Format(AppResources.FieldEmptyError, Labels.Assets)).SetDuration(3000).SetBackgroundColor(Color.Orange));
                return;
            }

            await ResponseBuilder.ExecuteAsync(SaveAction, true);

            // The screen closes only after ExecuteAsync has returned.
            await _navigationService.Close(this);
        });

        /// <summary>
        /// Copies the current selections onto _productivityNew, wrapping each one in a new
        /// ParameterDto, and returns true after the save has been awaited. Failure stays null when
        /// nothing was picked. The assets are converted with as, so the saved list relies on the
        /// entries being AssetDto instances, as the asset finder supplies them.
        /// </summary>
        private async Task<bool> SaveAction()
        {
            _productivityNew.StopReason = new ParameterDto(SelectedStopReason);
            _productivityNew.Failure = SelectedFailure != null ? new ParameterDto(SelectedFailure) : null;
            _productivityNew.InactivityTime = InactivityTime;
            _productivityNew.TimeCode = new ParameterDto(SelectedTimeCode);
            _productivityNew.Movement = new ParameterDto(SelectedMovement);
            _productivityNew.Assets = _selectedAssets.Select(a => a as AssetDto).ToList();
            _productivityNew.Observations = Observations;
            await _productivityNewService.Save(_productivityNew);

            return true;
        }
    }
}
