/*
 * Lets the user pick a category from a list passed in through Prepare, which is kept whole in
 * _allItems while Items holds the filtered view. Setting SearchTerm rebuilds Items. It first
 * matches top-level descriptions, and only if none match does it walk the children trees through
 * Filter. Tapping a link category opens the browser. Tapping a leaf closes the view and returns
 * the category that the service loads by id. Container categories do nothing when tapped.
 */
using Acr.UserDialogs;
using Syletix.Mobile.Core.SyleBex.ViewModel;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core.ViewModels.WorkRequest
{
    public class WorkRequestCategoryViewModel : BaseViewModel<IList<CategoryDto>, DialogResultDto<CategoryDto>>
    {
        readonly IMvxNavigationService _navigationService;
        readonly ICategoryService _categoryService;
        /// <summary>
        /// Unfiltered source list, set only by Prepare. SearchTerm reads it, so Prepare must run
        /// before a search term is set, because a null list makes the ObservableCollection
        /// constructor throw.
        /// </summary>
        IList<CategoryDto> _allItems;
        public WorkRequestCategoryViewModel(
            
            IMvxNavigationService navigationService,
            ICategoryService categoryService)
        {
            _navigationService = navigationService;
            _categoryService = categoryService;
        }

        private string _searchTerm;
        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                _searchTerm = value;
                // A null or empty term restores the full list rather than filtering.
                if (string.IsNullOrEmpty(_searchTerm))
                {
                    Items = new ObservableCollection<CategoryDto>(_allItems);
                }
                else
                {
                    // The match is a case-insensitive substring match made by lowering both sides,
                    // so "pump" matches "Water Pump". Only top-level items are tested here.
                    var items = _allItems.Where(g => g.Description.ToLower().Contains(_searchTerm.ToLower())).ToList();
                    // Descendants are searched only when no top-level item matched. Any top-level
                    // hit therefore hides matching children. Children that are found are added as
                    // a flat list.
                    if (items.Count == 0)
                    {
                        foreach (var category in _allItems)
                        {
                            Filter(items, category, _searchTerm);
                        }
                    }
                    Items = new ObservableCollection<CategoryDto>(items);
                }
                // Items is a plain auto-property that raises no notification itself, so the change
                // is raised by hand after it is replaced.
                RaisePropertyChanged(() => SearchTerm);
                RaisePropertyChanged(() => Items);
            }
        }

        public ObservableCollection<CategoryDto> Items { get; set; } = new ObservableCollection<CategoryDto>();

        public override void Prepare(IList<CategoryDto> parameter)
        {
            _allItems = parameter;
            Items = new ObservableCollection<CategoryDto>(_allItems);
        }

        /// <summary>
        /// The property getter builds a new command on each read. A link item without a link, if it
        /// is also a container, falls through and does nothing.
        /// </summary>
        public IMvxAsyncCommand<CategoryDto> ItemSelectedCommand  => new MvxAsyncCommand<CategoryDto>(async category =>
        {
            if (category.IsLink && !string.IsNullOrEmpty(category.Link))
            {
                await Browser.OpenAsync(category.Link);
            }
            else if (!category.IsContainer)
            {
                // The result is the category returned by GetById, not the tapped instance.
                await _navigationService.Close(this, new DialogResultDto<CategoryDto>
                {
                     Result = await _categoryService.GetById(category.Id)                    
                });

            }
        });

        public IMvxAsyncCommand<CategoryDto> ShowDescriptionCommand => new MvxAsyncCommand<CategoryDto>(async category =>
        {
            await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(category.Description);
        });


        public IMvxAsyncCommand Close => new MvxAsyncCommand(async () =>
        {
            await _navigationService.Close(this);
        });

        /// <summary>
        /// Depth-first walk that appends every descendant of node whose description matches, in
        /// pre-order, and never node itself. For example, with root A, child B ("pump") and
        /// grandchild C ("pump valve"), the list gets B and then C.
        /// </summary>
        void Filter(List<CategoryDto> items, CategoryDto node, string searchTerm)
        {
            if (node.Children == null || node.Children.Count == 0)
            {
                return;
            }
            foreach (var item in node.Children)
            {
                if (item.Description.ToLower().Contains(searchTerm.ToLower()))
                {
                    items.Add(item);
                }
                if (item.Children != null)
                {
                    Filter(items, item, searchTerm);
                }
            }
        }
    }
}
