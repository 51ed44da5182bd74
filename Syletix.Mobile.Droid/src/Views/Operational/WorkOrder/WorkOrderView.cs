using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Infraestructure.Services.Models.WorkOrderTask;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using Syletix.Mobile.Droid.Support.SwipeTouch;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrder
{
    /// <summary>
    /// Placed in the main activity's content frame: one work order and its tasks. A tap opens a
    /// task's feedback, a long press selects tasks for a joint feedback, a swipe left deletes one.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class WorkOrderView : MvxFragment<WorkOrderViewModel>
    {
        SearchView _searchView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            HasOptionsMenu = true;

            // Prepare has set the title before the view is created.
            Activity.Title = ViewModel.Title;

            var view = this.BindingInflate(Resource.Layout.WorkOrderView, null);

            var set = this.CreateBindingSet<WorkOrderView, WorkOrderViewModel>();
            set.Bind(view.FindViewById<TextView>(Resource.Id.workOrder_txt_issued)).To(vm => vm.IssuedDate);
            set.Bind(view.FindViewById<TextView>(Resource.Id.workOrder_txt_layout)).To(vm => vm.Layout);
            set.Bind(view.FindViewById<TextView>(Resource.Id.workOrder_txt_status)).To(vm => vm.Status);
            set.Bind(view.FindViewById<TextView>(Resource.Id.workOrder_txt_state)).To(vm => vm.State);
            set.Bind(view.FindViewById<TextView>(Resource.Id.workOrder_txt_state)).For("Visibility").To(vm => vm.ShowState).WithConversion("Visibility");

            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.workOrder_fab_add_task)).For("Click").To(vm => vm.AddTaskCommand);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.workOrder_fab_add_task)).For("Visibility").To(vm => vm.CanCreateTask).WithConversion("Visibility");
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.workOrder_fab_feedback)).For("Click").To(vm => vm.MultipleFeedback);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.workOrder_fab_edit)).For("Click").To(vm => vm.EditWorkOrderCommand);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.workOrder_fab_edit)).For("Visibility").To(vm => vm.ShowEditWorkOrder).WithConversion("Visibility");

            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.workOrder_list)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.workOrder_list)).For(x => x.ItemLongClick).To(vm => vm.EnterSelectMultipleCommand);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.workOrder_swipe_refresh)).For(v => v.Refreshing).To(vm => vm.IsBusy);
            set.Bind(view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.workOrder_swipe_refresh)).For(v => v.RefreshCommand).To(vm => vm.ForceSynchronizationCommand);
            set.Apply();

            // Swiping a task left hides it (RemoveItemCommand refuses without delete permission),
            // undo puts it back by Id, and the snackbar's dismissal deletes it. Complementary
            // tasks are not WorkOrderTaskDto, so they cannot be swiped.
            var swipeOptions = new SwipeOptions<WorkOrderTaskDto>
            {
                OnSwipeLeftBackgroundResourceId = Resource.Color.delete_background_color,
                OnSwipeLeftDrawableIconId = Resource.Drawable.vector_delete,
                OnSwipeLeft = item => ViewModel.RemoveItemCommand(item),
                OnSwipeLeftSnackbarAction = item => ViewModel.UndoCommand.Execute(item.Id),
                OnSwipeLeftSnackbarDismissCallback = item => ViewModel.DeleteSwipedItemCommand.Execute(item),
            };
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.workOrder_list);
            var swipeRefreshLayout = view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.workOrder_swipe_refresh);
            new ItemTouchHelper(new SwipeHelperCallback<WorkOrderTaskDto>(swipeOptions, recyclerView, swipeRefreshLayout)).AttachToRecyclerView(recyclerView);

            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.list, menu);

            // ActionView is a Java object; JavaCast gives the managed SearchView.
            _searchView = menu.FindItem(Resource.Id.mi_search).ActionView.JavaCast<SearchView>();
            _searchView.QueryTextChange += (sender, e) =>
            {
                ViewModel.SearchTerm = e.NewText;
            };
        }
    }
}
