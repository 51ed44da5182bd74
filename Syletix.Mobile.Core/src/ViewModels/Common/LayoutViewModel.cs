using System.Collections.Generic;
using System.Threading.Tasks;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using SyleBex.ViewModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Syletix.Mobile.Core.ViewModels.Common
{
    /// <summary>
    /// Picks a layout (location) from the tree of stored layouts, narrowed to the layouts of the
    /// given category when it has any. Returns the chosen layout, or null when cancelled.
    /// </summary>
    public class LayoutViewModel : BaseViewModel<CategoryDto, LayoutDto>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly ILayoutService _layoutService;
        private readonly ILabelService _labelService;
        private CategoryDto _category;
        private IList<LayoutDto> _allItems = new List<LayoutDto>();
        private string _searchTerm;

        /// <summary>
        /// The view builds its title from Labels.Layout before Initialize has finished, so it
        /// starts with an empty label.
        /// </summary>
        public LabelConfigurationDto Labels { get; set; } = new LabelConfigurationDto { Layout = string.Empty };

        public IList<LayoutDto> Items { get; set; } = new List<LayoutDto>();

        public bool Initialized { get; set; }

        /// <summary>
        /// An empty term shows the whole tree; otherwise the top-most layouts whose description
        /// contains the term (ignoring case), with their children. Items is updated before the
        /// term is raised, because the view re-reads Items when the term changes.
        /// </summary>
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
                    var items = new List<LayoutDto>();
                    Filter(items, _allItems, _searchTerm.ToLower());
                    Items = items;
                }
                RaisePropertyChanged(() => Items);
                RaisePropertyChanged(() => SearchTerm);
            }
        }

        public LayoutViewModel(IMvxNavigationService navigationService, ILayoutService layoutService, ILabelService labelService)
        {
            _navigationService = navigationService;
            _layoutService = layoutService;
            _labelService = labelService;
        }

        public override void Prepare(CategoryDto parameter) => _category = parameter;

        public override async Task Initialize()
        {
            await base.Initialize();

            await ResponseBuilder.ExecuteAsync(async () =>
            {
                Labels = await _labelService.Get();
                _allItems = await _layoutService.GetAllAsTree(_category?.Layout);
                Items = _allItems;
                Initialized = true;

                await RaisePropertyChanged(() => Labels);
                await RaisePropertyChanged(() => Items);
                await RaisePropertyChanged(() => Initialized);
            });
        }

        /// <summary>
        /// Disabled layouts (outside the user's layouts) cannot be chosen.
        /// </summary>
        public IMvxAsyncCommand<LayoutDto> ItemSelectedCommand => new MvxAsyncCommand<LayoutDto>(async layout =>
        {
            if (layout == null || layout.Disabled)
                return;

            await _navigationService.Close(this, layout);
        });

        /// <summary>
        /// Depth-first; a matching layout is added with its subtree and not searched further.
        /// </summary>
        private void Filter(List<LayoutDto> items, IEnumerable<LayoutDto> nodes, string searchTerm)
        {
            foreach (var node in nodes)
            {
                if (node.Description != null && node.Description.ToLower().Contains(searchTerm))
                    items.Add(node);
                else if (node.Children != null)
                    Filter(items, node.Children, searchTerm);
            }
        }
    }
}
