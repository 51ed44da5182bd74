/*
 * Edits a filter for the asset life sheet screen: an information type chosen from two radio
 * options, an optional date range and an asset. The filled filter goes back to the screen that
 * opened it. Prepare builds the options and copies any incoming filter. Initialize loads the
 * labels used in messages. The finder and picker commands fill the fields, and SaveCommand checks
 * them and closes with a new filter object. Dates are held as "dd/MM/yyyy" strings in invariant
 * culture while editing and are parsed back into DateTime only on save, so every writer and reader
 * must use that exact format.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.AssetsLifeSheet;
using Syletix.Mobile.Core.Localization;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Syletix.Mobile.Core.ViewModels.AssetLifeSheet
{
    public class AssetLifeSheetFilterViewModel : BaseViewModel<AssetLifeSheetFilterDto, AssetLifeSheetFilterDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IAssetService _assetService;
        private readonly ILabelService _labelService;

        /// <summary>
        /// Backing field for InformationType. Its setter also drives ShowDateRange.
        /// </summary>
        private RadioButtonItem _informationType;

        public AssetLifeSheetFilterViewModel(IMvxNavigationService navigationService, IAssetService assetService, ILabelService labelService)
        {
            _navigationService = navigationService;
            _assetService = assetService;
            _labelService = labelService;
        }

        public UserDto CurrentUser { get; set; }
        /// <summary>
        /// Both dates are text in "dd/MM/yyyy" form, for example two-digit day, two-digit month and
        /// a four-digit year. An empty or null value means not chosen yet.
        /// </summary>
        public string DateFrom { get; set; }
        public string DateTo { get; set; }
        public AssetDto SelectedAsset { get; set; }
        public LabelConfigurationDto Labels { get; set; }
        public bool ShowDateRange { get; set; }

        public List<RadioButtonItem> InformationTypes { get; set; } = new List<RadioButtonItem>();

        public RadioButtonItem InformationType
        {
            get
            {
                return _informationType;
            }
            set
            {
                _informationType = value;

                // Only the LIFE_SHEET option shows the date range. Choosing ATTACHMENTS hides it,
                // and SaveCommand then neither checks nor returns dates. The setter dereferences
                // value, so it must not be null.
                ShowDateRange = value.Value == "LIFE_SHEET";
                RaisePropertyChanged(() => ShowDateRange); //hack for update current view
            }
        }

        public override void Prepare(AssetLifeSheetFilterDto parameter)
        {
            // The base Prepare is called without the parameter, which this override handles
            // itself.
            base.Prepare();

            // The two options are appended here, so their order fixes index 0 as LIFE_SHEET for
            // the default below.
            InformationTypes.Add(new RadioButtonItem { Caption = AppResources.LifeSheet, Value = "LIFE_SHEET", Enabled = true});
            InformationTypes.Add(new RadioButtonItem { Caption = AppResources.Attachments, Value = "ATTACHMENTS", Enabled = true });

            if (parameter != null)
            {
                // A missing date in the incoming filter keeps the current text, which is null on a
                // fresh instance.
                DateFrom = parameter.DateFrom.HasValue ? parameter.DateFrom.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : DateFrom;
                DateTo = parameter.DateTo.HasValue ? parameter.DateTo.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : DateTo;
                SelectedAsset = parameter.Asset;

                // The option is matched by its Value string against the incoming InformationType,
                // so the filter must carry "LIFE_SHEET" or "ATTACHMENTS" for a match.
                InformationType = InformationTypes.FirstOrDefault(x => x.Value == parameter.InformationType);
            }
            else
            {
                // With no incoming filter the first option, LIFE_SHEET, is selected, so the date
                // range starts visible.
                InformationType = InformationTypes[0];
            }
        }


        public System.Windows.Input.ICommand FindAssetCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var assets = (await global::SyleBex.ViewModel.ResponseBuilder.ExecuteAsync(() => _assetService.GetAll(false))).ToList();

                    // Every asset is cast to EntityDto so the generic finder can list it. The
                    // finder's chosen list comes back as the result.
                    var r = await _navigationService.Navigate<EntityFinderViewModel, EntityFinderOptions, IList<EntityDto>>(
                        new EntityFinderOptions(assets.Select( x => (EntityDto)x).ToList()));

                    // Only the first picked entity is used. A cancelled finder or a non-asset
                    // result sets SelectedAsset to null and clears any earlier choice.
                    SelectedAsset = r?.FirstOrDefault() as AssetDto;
                    // Picking an asset overwrites the start date with that asset's CreatedDate.
                    // With no asset, the previous start date is kept.
                    DateFrom = SelectedAsset != null ? SelectedAsset.CreatedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : DateFrom;

                    //hacks for update current view
                    await RaisePropertyChanged(nameof(SelectedAsset));
                    await RaisePropertyChanged(nameof(DateFrom));
                });
            }
        }

        public override async System.Threading.Tasks.Task Initialize()
        {            
            // Labels supplies the asset caption used in SaveCommand's missing-asset message, so
            // that message needs Initialize to have completed.
            Labels = await _labelService.Get();
            await RaisePropertyChanged(() => Labels);
        }

        public System.Windows.Input.ICommand OnDateFromPickerCommand
        {
            get
            {
                // The picker opens on the current start date; with no DateFrom yet it opens on
                // no date.
                return new MvxCommand(() =>
                {
                    UserDialogs.Instance.DatePrompt(new DatePromptConfig
                    {
                        SelectedDate = string.IsNullOrEmpty(DateFrom) ? (DateTime?)null : DateTime.ParseExact(DateFrom, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                        CancelText = AppResources.Cancel,
                        OnAction = (result) =>
                        {
                            if (result.Ok)
                            {
                                // Only a confirmed prompt stores the date. Cancelling leaves
                                // DateFrom unchanged.
                                DateFrom = result.SelectedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                                this.RaisePropertyChanged(() => DateFrom);
                            }
                        },
                        IsCancellable = true
                    });
                });
            }
        }

        public System.Windows.Input.ICommand OnDateToPickerCommand
        {
            get
            {
                // Same as the start-date picker; with no DateTo yet the prompt opens on no date.
                return new MvxCommand(() =>
                {
                    UserDialogs.Instance.DatePrompt(new DatePromptConfig
                    {
                        SelectedDate = string.IsNullOrEmpty(DateTo) ? (DateTime?)null : DateTime.ParseExact(DateTo, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                        CancelText = AppResources.Cancel,
                        OnAction = (result) =>
                        {
                            if (result.Ok)
                            {
                                // Only a confirmed prompt stores the date. Cancelling leaves
                                // DateTo unchanged.
                                DateTo = result.SelectedDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                                this.RaisePropertyChanged(() => DateTo);
                            }
                        },
                        IsCancellable = true
                    });
                });
            }
        }

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Fields are checked in order (start date, end date, asset) and only the first
                    // missing one is reported; the dates only while the range is shown.
                    if (ShowDateRange && string.IsNullOrEmpty(DateFrom))
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.DateFrom));
                    }
                    else if (ShowDateRange && string.IsNullOrEmpty(DateTo))
                    {
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, AppResources.DateTo));
                    }
                    else if (SelectedAsset == null)
                    {
                        // The asset is required whatever the information type, because the
                        // attachments branch of the caller also needs it.
                        await UserDialogs.Instance.AlertAsync(string.Format(AppResources.FieldEmptyError, Labels.Asset));
                    }
                    else
                    {
                        // A shown range was checked as non-empty above, and the end date is not
                        // compared with the start date here.
                        var result = new AssetLifeSheetFilterDto
                        {
                            InformationType = InformationType.Value,
                            DateFrom = ShowDateRange ? DateTime.ParseExact((DateFrom ?? ""), "dd/MM/yyyy", CultureInfo.InvariantCulture) : (DateTime?)null,
                            DateTo = ShowDateRange ? DateTime.ParseExact((DateTo ?? ""), "dd/MM/yyyy", CultureInfo.InvariantCulture) : (DateTime?)null,
                            Asset = SelectedAsset
                        };

                        // Closing with a result hands this new filter to the caller's awaiting
                        // Navigate. InformationType travels as its Value string.
                        await _navigationService.Close(this, result);
                    }
                });
            }
        }

        public IMvxAsyncCommand Close
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // No result is passed here, so the caller gets no filter and keeps its own.
                    await _navigationService.Close(this);
                });
            }
        }
    }
}
