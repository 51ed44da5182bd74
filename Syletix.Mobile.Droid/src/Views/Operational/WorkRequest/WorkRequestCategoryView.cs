/*
 * Shows a bottom-sheet dialog with a category tree for a work request. Tapping a node runs
 * ItemSelectedCommand, and holding a node runs ShowDescriptionCommand. OnCreateDialog runs before
 * OnCreateView in a dialog fragment, so it inflates the layout, configures the SfTreeView and
 * finds the toolbar. OnCreateView then binds the search box and sets up the toolbar using those
 * fields.
 */
using Google.Android.Material.AppBar;
using Google.Android.Material.BottomSheet;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using Syletix.Mobile.Droid.Support.Listener;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.Material;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syncfusion.Android.TreeView;
using Syletix.Mobile.Droid.Support.TreeView;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Category;

namespace Syletix.Mobile.Droid.Views.Operational.WorkRequest
{
	[MvxDialogFragmentPresentation]
	public class WorkRequestCategoryView : MvxBottomSheetDialogFragment<WorkRequestCategoryViewModel>
	{
		private View _view;
		private SfTreeView _treeView;
		private BottomSheetDialog _dialog;
		private MaterialToolbar _materialToolbar;

		private string _searchTerm;
        /// <summary>
        /// A change to the view model's SearchTerm reaches this setter, which reassigns ItemsSource
        /// so the tree redraws from the view model's current Items.
        /// </summary>
        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;
                _treeView.ItemsSource = ViewModel.Items;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
            var set = this.CreateBindingSet<WorkRequestCategoryView, WorkRequestCategoryViewModel>();
            // The search box is bound to the view model's SearchTerm. The next binding sends every
            // change of that value to this view's SearchTerm setter.
            set.Bind(_view.FindViewById<TextView>(Resource.Id.searchEditText)).For(v => v.Text).To(vm => vm.SearchTerm);
            set.Bind(this).For(v => v.SearchTerm).To(vm => vm.SearchTerm);
            set.Apply();

            _materialToolbar.Title = Core.Localization.AppResources.Categories;
            // The toolbar's navigation icon closes the sheet through the view model's Close
            // command.
            _materialToolbar.SetNavigationOnClickListener(new ClickListener(() => ViewModel.Close.Execute()));

            return _view;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			// The binding context must exist before BindingInflate, because this method runs ahead
			// of OnCreateView.
			this.EnsureBindingContextIsSet();
			_view = this.BindingInflate(Resource.Layout.work_request_category, null);
            _treeView = _view.FindViewById<SfTreeView>(Resource.Id.tvCategories);

            _treeView.ItemTapped += async (sender, e) =>
            {
                // The `as` cast gives the command null if the node content is not a CategoryDto.
                await ViewModel.ItemSelectedCommand.ExecuteAsync(e.Node.Content as CategoryDto);
            };

            _treeView.ItemHolding += async (sender, e) =>
            {
                await ViewModel.ShowDescriptionCommand.ExecuteAsync(e.Node.Content as CategoryDto);
            };

            // The tree finds child nodes by reading the property named "Children" on each item.
            _treeView.ChildPropertyName = "Children";
			
			_treeView.ItemsSource = ViewModel.Items;
			_treeView.Adapter = new NodeAdapter<CategoryDto>(true); 

            // The base dialog is cast to BottomSheetDialog so that a show listener can be attached
            // to it.
            _dialog = base.OnCreateDialog(savedInstanceState) as BottomSheetDialog;
            _dialog.SetOnShowListener(new DialogInterfaceShowListener());
            _materialToolbar = _view.FindViewById<MaterialToolbar>(Resource.Id.materialToolbar);

            return _dialog;
        }
	}
}
