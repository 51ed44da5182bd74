/*
 * Inflates a list layout and binds two things to the view model: item taps, and a floating add
 * button. It then attaches an ItemTouchHelper so that a left swipe removes a row by its index in
 * ViewModel.Items, and the snackbar undo restores it by Id. Last, it turns on the host activity's
 * up button.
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
    /// Tab page inside the WorkOrderTaskFeedbackRootViewModel activity listing
    /// WorkOrderTaskSupplyDto items; adding runs NewMaterialCommand, and swipe-left removal can be
    /// undone.
    /// </summary>
    [MvxTabLayoutPresentation(ActivityHostViewModelType = typeof(WorkOrderTaskFeedbackRootViewModel), TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewpager, Title = "")]
    public class WorkOrderTaskFeedbackToolView : MvxFragment<WorkOrderTaskFeedbackToolViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the view inflated below is what the fragment returns.
            base.OnCreateView(inflater, container, savedInstanceState);

            // Null parent, because the fragment framework attaches the returned view to its
            // container.
            var view = this.BindingInflate(Resource.Layout.WorkOrderTask_Feedback_Tool, null);

            var bindingSet = this.CreateBindingSet<WorkOrderTaskFeedbackToolView, WorkOrderTaskFeedbackToolViewModel>();
            // This one list instance is shared by the ItemClick binding, the swipe callback and
            // the touch helper, so the layout must contain this id.
            var rvListItems = view.FindViewById<MvxRecyclerView>(Resource.Id.rvListItems);
            bindingSet.Bind(rvListItems).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            var fabToolOrSupply = view.FindViewById<FloatingActionButton>(Resource.Id.fabToolOrSupply);
            // The add button only appears while CanEdit is true.
            bindingSet.Bind(fabToolOrSupply).For("Click").To(vm => vm.NewMaterialCommand);
            // The Visibility converter turns the boolean CanEdit into a view visibility.
            bindingSet.Bind(fabToolOrSupply)
          .For("Visibility")
          .To(vm => vm.CanEdit)
          .WithConversion("Visibility");
            // Apply comes before the swipe wiring. The lambdas below read ViewModel only when a
            // swipe happens, so they don't depend on binding order.
            bindingSet.Apply();

            // Removes by list position; an item of another type casts to null, which gives index
            // -1.
            Func<IListItem, bool> OnSwipeLeft = (item) =>
            {
                // For example, swiping the third row passes index 2 to RemoveItemCommand.
                ViewModel.RemoveItemCommand.Execute(ViewModel.Items.IndexOf(item as WorkOrderTaskSupplyDto));
                return true;
            };

            // Undo goes by item Id, because the removed item no longer has a position in the list.
            Action<IListItem> OnSwipeLeftSnackbarAction = (item) =>
            {
                ViewModel.UndoCommand.Execute(item.Id);
            };

            // These colour and icon resources are drawn behind the row while it is being swiped
            // left.
            var swipeOptions = new SwipeOptions<WorkOrderTaskSupplyDto>()
            {
                OnSwipeLeftBackgroundResourceId = Resource.Color.md_red_500,
                OnSwipeLeftDrawableIconId = Resource.Drawable.ic_delete_white_24dp,
                OnSwipeLeft = OnSwipeLeft,
                OnSwipeLeftSnackbarAction = OnSwipeLeftSnackbarAction
            };
            
            // Typed to WorkOrderTaskSupplyDto to match the items the list holds.
            var simpleCallback = new SwipeHelperCallback<WorkOrderTaskSupplyDto>(swipeOptions, rvListItems);
            var touchHelper = new ItemTouchHelper(simpleCallback);
            // Swipes are ignored until the helper is attached to the list.
            touchHelper.AttachToRecyclerView(rvListItems);
                        
            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            // The casts above require the host to be an AppCompatActivity with a support action
            // bar.
            return view;
        }
    }
}
