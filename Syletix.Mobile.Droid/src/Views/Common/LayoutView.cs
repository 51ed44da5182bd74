/*
 * Shows LayoutViewModel's items as a tree in a cancellable dialog with a search box, and runs
 * ItemSelectedCommand with the tapped node's LayoutDto. OnCreateDialog inflates the content into
 * view and builds the title and dialog, and OnCreateView then finds the tree in that view and
 * binds to it. The tree is filled only when the view model's Initialized becomes true. It is
 * pointed at Items again on each change of the search term.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels.Common;
using Syletix.Mobile.Droid.Support.TreeView;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syncfusion.Android.TreeView;

namespace Syletix.Mobile.Droid.Views.Common
{
    [MvxDialogFragmentPresentation(Cancelable = true)]
    public class LayoutView : MvxDialogFragment<LayoutViewModel>
    {
        private View view;
        SfTreeView _treeView;
        private bool _initialized;
        private string _searchTerm;

        public bool Initialized
        {
            get => _initialized;
            set
            {
                _initialized = value;
                if (value)
                {
                    // The tree reads each item's nested items from its Children property.
                    _treeView.ChildPropertyName = "Children";
                    _treeView.ItemsSource = ViewModel.Items;
                    _treeView.Adapter = new NodeAdapter<LayoutDto>(true);
                }
            }
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                _searchTerm = value;
                // Reassigning ItemsSource reloads the tree from the current Items, and the term
                // itself is only stored.
                _treeView.ItemsSource = ViewModel.Items;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            _treeView = view.FindViewById<Syncfusion.Android.TreeView.SfTreeView>(Resource.Id.treeView);

            var bindingSet = this.CreateBindingSet<LayoutView, LayoutViewModel>();
            bindingSet.Bind(this).For(v => v.Initialized).To(vm => vm.Initialized);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.searchText)).For(v => v.Text).To(vm => vm.SearchTerm);
            bindingSet.Bind(this).For(v => v.SearchTerm).To(vm => vm.SearchTerm);

            _treeView.ItemTapped += async (object sender, ItemTappedEventArgs e) =>
            {
                // A node whose content is not a LayoutDto is passed to the command as null by the
                // as cast.
                await ViewModel.ItemSelectedCommand.ExecuteAsync(e.Node.Content as LayoutDto);
            };
            bindingSet.Apply();

            return this.view;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet();

            this.view = this.BindingInflate(Resource.Layout.layout_list, null);

            var titleLayout = this.BindingInflate(Resource.Layout.dialog_list_header, null);
            var titleLabel = titleLayout.FindViewById<TextView>(Resource.Id.titleLabel);
            // The title is the localized search format filled with the lowercased layout label,
            // followed by an ellipsis. The dialog gets no buttons.
            titleLabel.Text = string.Format(AppResources.SearchSomething, ViewModel.Labels.Layout.ToLower()) + "...";

            var builder = new AlertDialog.Builder(this.Activity);
            builder.SetCustomTitle(titleLayout);
            builder.SetView(this.view);
           
            return builder.Create();
        }
    }
}
