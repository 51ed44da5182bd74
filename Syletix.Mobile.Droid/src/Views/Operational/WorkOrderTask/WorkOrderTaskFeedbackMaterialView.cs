/*
 * Builds the staff-and-materials style feedback tab for supplies: a fragment shown as one tab of
 * the activity hosting WorkOrderTaskFeedbackRootViewModel. OnCreateView inflates the list layout,
 * binds the list's item click and the add button's click and visibility to the view model, then
 * adds swipe-left deletion to the list. A left swipe sends the swiped supply item's position to
 * RemoveItemCommand, and the snackbar action sends the item's Id to UndoCommand, so removal and
 * its undo are both handled by the view model.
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
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
	using AndroidX.Fragment.App;
	using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
	using MvvmCross.Binding.BindingContext;
	using MvvmCross.Platforms.Android.Binding.BindingContext;

	[MvxTabLayoutPresentation
			(
				TabLayoutResourceId = Resource.Id.tab_layout,
				ViewPagerResourceId = Resource.Id.viewpager,
				Title = "",
				ActivityHostViewModelType = typeof(WorkOrderTaskFeedbackRootViewModel)
			)]
	public class WorkOrderTaskFeedbackMaterialView : MvxFragment<WorkOrderTaskFeedbackMaterialViewModel>
	{
		/// <summary>
		/// Raw view ids looked up inside the inflated layout; the list id serves both the bindings
		/// and the swipe setup, so it must resolve to an MvxRecyclerView or the cast further down
		/// throws.
		/// </summary>
		private const int MaterialListResourceId = 2131297386;
		private const int AddMaterialFabResourceId = 2131296920;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);

			// Inflated with a null root because the fragment host attaches the returned view
			// itself; the result of base.OnCreateView is not used.
			View view = this.BindingInflate(Resource.Layout.view_work_order_task_feedback_material_list, null);

            MvxFluentBindingDescriptionSet<WorkOrderTaskFeedbackMaterialView, WorkOrderTaskFeedbackMaterialViewModel> set = this.CreateBindingSet<WorkOrderTaskFeedbackMaterialView, WorkOrderTaskFeedbackMaterialViewModel>();

			set.Bind(view.FindViewById<MvxRecyclerView>(MaterialListResourceId)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
			set.Bind(view.FindViewById<FloatingActionButton>(AddMaterialFabResourceId)).For("Click").To(vm => vm.NewMaterialCommand);
			// The Visibility converter maps CanEdit to the button's visibility, so the add button
			// is hidden while editing is not allowed.
			set.Bind(view.FindViewById<FloatingActionButton>(AddMaterialFabResourceId)).For("Visibility").To(vm => vm.CanEdit).WithConversion("Visibility");

			// Apply activates every description declared above it.
			set.Apply();

			Func<IListItem, bool> OnSwipeLeftAction = (IListItem item) =>
			{
				// Removal is by position: the item is found in Items as a WorkOrderTaskSupplyDto
				// and its index is passed to the command.
				this.ViewModel.RemoveItemCommand.Execute(this.ViewModel.Items.IndexOf(item as WorkOrderTaskSupplyDto));
				return true;
			};
			Action<IListItem> OnSwipeLeftSnackbarAction = (IListItem item) =>
			{
			// Undo receives the item's Id rather than a position, so it does not depend on where
			// the item sat in Items.
			this.ViewModel.UndoCommand.Execute(item.Id);
			};

			SwipeOptions<WorkOrderTaskSupplyDto> swipeOptions = new SwipeOptions<WorkOrderTaskSupplyDto>()
			{
				OnSwipeLeftBackgroundResourceId = Resource.Color.design_default_color_primary_dark,
				OnSwipeLeftDrawableIconId = Resource.Drawable.ic_delete_24dp,
				OnSwipeLeft = OnSwipeLeftAction,
				OnSwipeLeftSnackbarAction = OnSwipeLeftSnackbarAction
			};

			View recyclerview = view.FindViewById<MvxRecyclerView>(MaterialListResourceId);

			// ItemTouchHelper drives the callback, which reads OnSwipeLeft and the snackbar action
			// from the options; nothing reacts to swipes until it is attached on the next line.
			ItemTouchHelper itemTouchHelper = new ItemTouchHelper(new SwipeHelperCallback<WorkOrderTaskSupplyDto>(swipeOptions, (MvxRecyclerView)recyclerview, null));
			itemTouchHelper.AttachToRecyclerView((MvxRecyclerView)recyclerview);

			((AppCompatActivity)this.Activity).SupportActionBar.SetHomeButtonEnabled(true);
			((AppCompatActivity)this.Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			((AppCompatActivity)this.Activity).SupportActionBar.Show();

			// The bound, inflated layout is what the fragment displays; the casts above require
			// the host activity to be an AppCompatActivity with a support action bar.
			return view;
		}
	}
}
