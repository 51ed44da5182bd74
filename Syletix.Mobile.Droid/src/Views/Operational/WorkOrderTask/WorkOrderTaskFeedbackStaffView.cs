/*
 * Builds the staff tab of the same feedback screen, shown in the tab layout of the
 * WorkOrderTaskFeedbackRootViewModel activity. It follows the material tab step for step: bind
 * item click, the add button's click and CanEdit-driven visibility, then attach swipe-left removal
 * whose snackbar action asks UndoCommand to restore the item by Id.
 */
using System;
using Acr.UserDialogs;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using Syletix.Mobile.Droid.Support.SwipeTouch;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
	using AndroidX.Fragment.App;
	using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
	using MvvmCross.Binding.BindingContext;
	using MvvmCross.DroidX.RecyclerView;
	using MvvmCross.Platforms.Android.Binding.BindingContext;

	[MvxTabLayoutPresentation
			(
				TabLayoutResourceId = Resource.Id.tab_layout,
				ViewPagerResourceId = Resource.Id.viewpager,
				Title = "",
				ActivityHostViewModelType = typeof(WorkOrderTaskFeedbackRootViewModel)
			)]
	public class WorkOrderTaskFeedbackStaffView : MvxFragment<WorkOrderTaskFeedbackStaffViewModel>
	{
		/// <summary>
		/// Raw ids of the staff list and add button inside the inflated layout; the list id must
		/// resolve to an MvxRecyclerView because it is cast for the swipe setup.
		/// </summary>
		private const int StaffListResourceId = 2131297388;
		private const int AddStaffFabResourceId = 2131296922;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			// Inflated with a null root so the fragment host can attach the returned view; the
			// base call's result is discarded.
			View view = this.BindingInflate(Resource.Layout.view_work_order_task_feedback_staff_list, null);
			MvxFluentBindingDescriptionSet<WorkOrderTaskFeedbackStaffView, WorkOrderTaskFeedbackStaffViewModel> set = this.CreateBindingSet<WorkOrderTaskFeedbackStaffView, WorkOrderTaskFeedbackStaffViewModel>();

			set.Bind(view.FindViewById<MvxRecyclerView>(StaffListResourceId)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
			set.Bind(view.FindViewById<FloatingActionButton>(AddStaffFabResourceId)).For("Click").To(vm => vm.NewStaffCommand);
			// With CanEdit false the converter hides the add button, so new staff can only be
			// added while editing is allowed.
			set.Bind(view.FindViewById<FloatingActionButton>(AddStaffFabResourceId)).For("Visibility").To(vm => vm.CanEdit).WithConversion("Visibility");

			// Apply activates the bindings described above it.
			set.Apply();

			Func<IListItem, bool> OnSwipeLeftAction = (IListItem item) =>
			{
				// Swiped items are removed by their index in Items, found after treating the item
				// as a WorkOrderTaskStaffDto.
				this.ViewModel.RemoveItemCommand.Execute(this.ViewModel.Items.IndexOf(item as WorkOrderTaskStaffDto));
				return true;
			};
			Action<IListItem> OnSwipeLeftSnackbarAction = (IListItem item) =>
			{
				// Restoring uses the item's Id, not its former index.
				this.ViewModel.UndoCommand.Execute(item.Id);
			};

			SwipeOptions<WorkOrderTaskStaffDto> swipeOptions = new SwipeOptions<WorkOrderTaskStaffDto>()
			{
				OnSwipeLeftBackgroundResourceId = Resource.Color.design_default_color_primary_dark,
				OnSwipeLeftDrawableIconId = Resource.Drawable.ic_delete_24dp,
				OnSwipeLeft = OnSwipeLeftAction,
				OnSwipeLeftSnackbarAction = OnSwipeLeftSnackbarAction
			};

			View recyclerview = view.FindViewById<MvxRecyclerView>(StaffListResourceId);

			// The callback takes its background colour, delete icon and handlers from swipeOptions
			// and acts only after being attached to the list below.
			ItemTouchHelper itemTouchHelper = new ItemTouchHelper(new SwipeHelperCallback<WorkOrderTaskStaffDto>(swipeOptions, (MvxRecyclerView)recyclerview, null));
			itemTouchHelper.AttachToRecyclerView((MvxRecyclerView)recyclerview);

			((AppCompatActivity)this.Activity).SupportActionBar.SetHomeButtonEnabled(true);
			((AppCompatActivity)this.Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			((AppCompatActivity)this.Activity).SupportActionBar.Show();

			// Returns the bound layout; the action bar calls above assume the host activity is an
			// AppCompatActivity with a support action bar.
			return view;
		}
	}
}
