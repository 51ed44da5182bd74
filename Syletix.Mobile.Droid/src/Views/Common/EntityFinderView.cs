/*
 * Shows EntityFinderViewModel as a cancellable alert dialog with a search box, a result list and
 * an optional QR scanner button. OnCreateDialog inflates the content into view and builds the
 * dialog, and OnCreateView then binds into that view, so it relies on the dialog being created
 * first. The OK and Cancel buttons are hidden when the dialog appears and are shown or hidden
 * again through the view model's long-click callback. Pressing them runs ConfirmCommand or Close.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;


namespace Syletix.Mobile.Droid.Views.Common
{
    [MvxDialogFragmentPresentation(Cancelable = true)]
    public class EntityFinderView : MvxDialogFragment<EntityFinderViewModel>
    {
        View view;
        AndroidX.AppCompat.App.AlertDialog dialog;
        private EditText searchText;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var bindingSet = this.CreateBindingSet<EntityFinderView, EntityFinderViewModel>();

            // On the same list, a tap runs ItemSelectedCommand and a long press runs
            // EnterSelectMultipleCommand.
            bindingSet.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            bindingSet.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView)).For(x => x.ItemLongClick).To(vm => vm.EnterSelectMultipleCommand);
            // The scanner button's visibility follows ShowQRScanner through the Visibility value
            // converter.
            bindingSet.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.ScannerQR)).For("Visibility").To(vm => vm.ShowQRScanner).WithConversion("Visibility");
            bindingSet.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.ScannerQR)).For("Click").To(vm => vm.ScanQR);
            searchText = view.FindViewById<EditText>(Resource.Id.searchText);
            bindingSet.Bind(searchText).For(x => x.Text).To(vm => vm.SearchTerm);

            bindingSet.Apply();

            // Hands the view model a delegate it can call with true or false to show or hide the
            // dialog's two buttons. The delegate uses the dialog field set in OnCreateDialog.
            ViewModel.OnLongClickViewCallback = LongClickCallback;

            if (ViewModel.ShowQRScanner)
            {
                // When the scanner is shown, the search box gets new layout parameters: full
                // width, wrapped height, and margins in pixels of 200 on the right and 85 on the
                // left. Any parameters from the layout file are discarded.
                RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
                layoutParams.RightMargin = 200;
                layoutParams.LeftMargin = 85;

                searchText.LayoutParameters = layoutParams;

            }

            return this.view;
        }

        private void LongClickCallback(bool showButtons)
        {
            dialog.GetButton((int)DialogButtonType.Positive).Visibility = showButtons ? ViewStates.Visible : ViewStates.Gone;
            dialog.GetButton((int)DialogButtonType.Negative).Visibility = showButtons ? ViewStates.Visible : ViewStates.Gone;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet();

            this.view = this.BindingInflate(Resource.Layout.entity_finder, null);

            var titleLayout = this.BindingInflate(Resource.Layout.dialog_list_header, null);
            titleLayout.FindViewById<TextView>(Resource.Id.titleLabel).Text = AppResources.Search + "...";

            var builder = new AlertDialog.Builder(this.Activity);
            builder.SetCustomTitle(titleLayout);
            builder.SetView(this.view);
            builder.SetPositiveButton(AppResources.Ok, OnPositiveButton);
            builder.SetNegativeButton(AppResources.Cancel, OnNegativeButton);

            this.dialog = builder.Create();

            dialog.SetOnShowListener(new DialogInterfaceOnShowListener());

            return this.dialog;
        }

        /// <summary>
        /// Runs each time the dialog is shown and hides both buttons, so they appear only after the
        /// view model asks for them.
        /// </summary>
        private class DialogInterfaceOnShowListener : Java.Lang.Object, IDialogInterfaceOnShowListener
        {
            public void OnShow(IDialogInterface dialog)
            {
                ((AndroidX.AppCompat.App.AlertDialog)dialog).GetButton((int)DialogButtonType.Positive).Visibility = ViewStates.Gone;
                ((AndroidX.AppCompat.App.AlertDialog)dialog).GetButton((int)DialogButtonType.Negative).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// async void matches the dialog's click event signature, and a command that cannot execute
        /// is skipped.
        /// </summary>
        private async void OnNegativeButton(object sender, DialogClickEventArgs e)
        {
            if (ViewModel.Close.CanExecute())
            {
                await ViewModel.Close.ExecuteAsync();
            }
        }

        private async void OnPositiveButton(object sender, DialogClickEventArgs e)
        {
            if (ViewModel.ConfirmCommand.CanExecute())
            {
                await ViewModel.ConfirmCommand.ExecuteAsync();
            }
        }
    }
}
