/*
 * Lists either the maintenance tasks of an asset's life sheet or its attachments, depending on the
 * current filter. Initialize loads the labels and then opens the filter screen at once with the
 * current filter. Only a confirmed filter replaces _filters and triggers LoadItems. FilterCommand
 * repeats that round trip later, and ForceSynchronizationCommand reloads with the same filter
 * while flagging IsBusy. Selecting an attachment row downloads the file, opens it with the device
 * launcher and shows a toast.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Mappings;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.AssetsLifeSheet;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.AssetLifeSheet
{
    public class AssetLifeSheetViewModel : MvxViewModel, ISynchronizableViewModel
    {
        private readonly IAssetService _assetService;
        private readonly IMvxNavigationService _navigationService;
        private readonly ILabelService _labelService;
        public readonly IAttachmentService _attachmentService;

        /// <summary>
        /// _allItems keeps the full loaded list. Items is rebuilt from it on each load instead of
        /// being edited in place, which is why Items change notifications are raised by hand.
        /// </summary>
        private IList<object> _allItems { get; set; }
        public ObservableCollection<object> Items { get; set; }

        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto();

        /// <summary>
        /// This is passed to the filter screen each time it opens. It is replaced only when that
        /// screen closes with a result, so a cancel keeps the previous filter.
        /// </summary>
        private AssetLifeSheetFilterDto _filters { get; set; } = new AssetLifeSheetFilterDto();

        public AssetLifeSheetViewModel(IAssetService assetService,
            ILabelService labelService,
            IAttachmentService attachmentService,
            IMvxNavigationService navigationService)
        {
            _assetService = assetService;
            _navigationService = navigationService;
            _labelService = labelService;
            _attachmentService = attachmentService;
        }

        public override async System.Threading.Tasks.Task Initialize()
        {
            await base.Initialize();

            this.Labels = await _labelService.Get().ConfigureAwait(false);
            await this.RaisePropertyChanged(() => Labels);

            var r = await _navigationService.Navigate<AssetLifeSheetFilterViewModel, AssetLifeSheetFilterDto, AssetLifeSheetFilterDto>(_filters);

            // If the first filter screen is cancelled, nothing is loaded and Items stays unset.
            if (r != null)
            {
                _filters = r;

                await this.LoadItems.ExecuteAsync();
            }
        }

        public bool IsBusy { get; set; }

        public IMvxAsyncCommand ForceSynchronizationCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // While IsBusy is true, FilterCommand returns early, so the filter cannot be
                    // reopened mid-reload.
                    this.IsBusy = true;

                    await LoadItems.ExecuteAsync();

                    this.IsBusy = false;
                    await this.RaisePropertyChanged(() => IsBusy);
                });
            }
        }

        public IMvxAsyncCommand LoadItems
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Any information type other than "LIFE_SHEET" falls into the attachments
                    // branch, which reads _filters.Asset.Id.
                    if (_filters.InformationType == "LIFE_SHEET")
                    {
                        var result = await global::SyleBex.ViewModel.ResponseBuilder.ExecuteAsync(() => _assetService.GetAssetLifeSheet(_filters), true);
                        // A null response leaves the previous lists in place, though the Items
                        // notification below is still raised.
                        if (result != null)
                        {
                            // Each task is mapped into a list row. A response without Tasks yields
                            // an empty list rather than null.
                            _allItems = result.Tasks != null ? result.Tasks.Select(t => AssetLifeSheetMapping.MapToList(t)).ToList<object>() : new List<object>();
                            this.Items = new ObservableCollection<object>(_allItems);
                        }
                    }
                    else
                    {
                        var result = await global::SyleBex.ViewModel.ResponseBuilder.ExecuteAsync(() => _assetService.GetAttachments(_filters.Asset.Id), true);

                        if (result != null)
                        {
                            _allItems = result.Select(a => (object)a).ToList();
                            this.Items = new ObservableCollection<object>(_allItems);
                        }
                    }

                    // Raised after either branch, because Items is replaced with a new collection
                    // rather than mutated.
                    await this.RaisePropertyChanged(() => Items);
                });
            }
        }

        public IMvxAsyncCommand FilterCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    if (this.IsBusy) return;

                    var result = await _navigationService.Navigate<AssetLifeSheetFilterViewModel, AssetLifeSheetFilterDto, AssetLifeSheetFilterDto>(_filters);

                    if (result != null)
                    {
                        _filters = result;
                        await LoadItems.ExecuteAsync();
                    }
                });
            }
        }

        public IMvxAsyncCommand<object> ItemSelectedCommand
        {
            get
            {
                return new MvxAsyncCommand<object>(async (item) =>
                {
                    // Only attachment rows respond to selection; life sheet task rows do nothing.
                    if (item is AttachmentDto)
                    {
                        var attachment = item as AttachmentDto;

                        // The download must finish before opening, since the launcher reads the
                        // file at attachment.FilePath. The toast appears only after the launcher
                        // call returns.
                        await _attachmentService.DownloadFromInternet(attachment);
                        await Launcher.OpenAsync(new OpenFileRequest()
                        {
                            File = new ReadOnlyFile(attachment.FilePath)
                        });

                        UserDialogs.Instance.Toast(new ToastConfig(Localization.AppResources.DownloadComplete)
                            .SetPosition(ToastPosition.Top));
                    }
                });
            }
        }
    }
}
