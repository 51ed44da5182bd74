/*
 * Lists the specialties of a work order task as one tab of the page hosted for
 * WorkOrderTaskFeedbackRootViewModel, bound to WorkOrderTaskFeedbackSpecialtyViewModel.
 * OnCreateView inflates the layout and binds item taps and the add button. It then attaches
 * swipe-to-delete to the list: a left swipe removes the item by its index in Items, and the
 * snackbar action undoes it by the item's Id. Each time the view is created, it also enables the
 * host activity's up button.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Droid.Support.SwipeTouch;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Binding.BindingContext;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.DroidX.RecyclerView;



namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
    /// <summary>
    /// Placed as a tab through the host's tab_layout and viewpager ids, with an empty tab title.
    /// </summary>
    [MvxTabLayoutPresentation(ActivityHostViewModelType = typeof(WorkOrderTaskFeedbackRootViewModel), TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewpager, Title = "")]
    public class WorkOrderTaskFeedbackSpecialtyView : MvxFragment<WorkOrderTaskFeedbackSpecialtyViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.WorkOrderTask_Feedback_Specialty, null);

            var bindingSet = this.CreateBindingSet<WorkOrderTaskFeedbackSpecialtyView, WorkOrderTaskFeedbackSpecialtyViewModel>();
            var rvListItems = view.FindViewById<MvxRecyclerView>(Resource.Id.rvListItems);
            bindingSet.Bind(rvListItems).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            var fabToolOrSupply = view.FindViewById<FloatingActionButton>(Resource.Id.fabToolOrSupply);
            bindingSet.Bind(fabToolOrSupply).For("Click").To(vm => vm.NewSpecialtyCommand);
            // The add button is hidden unless CanEdit is true. Swiping is attached regardless of
            // CanEdit.
            bindingSet.Bind(fabToolOrSupply)
                      .For("Visibility")
                      .To(vm => vm.CanEdit)
                      .WithConversion("Visibility");
            bindingSet.Apply();

            // Finds the swiped item's position in ViewModel.Items and passes that index to
            // RemoveItemCommand, so swiping the third row sends 2. An item that is not a
            // WorkOrderTaskSpecialtyDto, or is not in Items, yields -1.
            Func<IListItem, bool> OnSwipeLeft = (item) =>
            {
                ViewModel.RemoveItemCommand.Execute(ViewModel.Items.IndexOf(item as WorkOrderTaskSpecialtyDto));
                return true;
            };

            Action<IListItem> OnSwipeLeftSnackbarAction = (item) =>
            {
                // Undo identifies the item by its Id rather than by the index used for removal.
                ViewModel.UndoCommand.Execute(item.Id);
            };

            var swipeOptions = new SwipeOptions<WorkOrderTaskSpecialtyDto>()
            {
                OnSwipeLeftBackgroundResourceId = Resource.Color.md_red_500,
                OnSwipeLeftDrawableIconId = Resource.Drawable.ic_delete_white_24dp,
                OnSwipeLeft = OnSwipeLeft,
                OnSwipeLeftSnackbarAction = OnSwipeLeftSnackbarAction
            };

            // The callback receives the options and the same list. Red background and delete icon
            // are what shows behind a row while it is swiped left.
            var simpleCallback = new SwipeHelperCallback<WorkOrderTaskSpecialtyDto>(swipeOptions, rvListItems);
            var touchHelper = new ItemTouchHelper(simpleCallback);
            // Swipe handling starts only once the helper is attached. The lines that follow cast
            // the host to AppCompatActivity, so the host must be one, and then show its action bar
            // with the up button enabled.
            touchHelper.AttachToRecyclerView(rvListItems);
                         
            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            return view;
        }
    }
}
