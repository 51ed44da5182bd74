using System;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Syletix.Mobile.Core.ViewModels;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Operational.Checklist
{
    /// <summary>
    /// Placed in the main activity's content frame: one day of a checklist, for one asset or all.
    /// A tap marks a task done (or opens its feedback when it needs answers), a long press opens
    /// the feedback; holding a day button keeps moving through the days.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class ChecklistDetailsView : MvxFragment<ChecklistDetailsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Prepare has set the title before the view is created.
            Activity.Title = ViewModel.Title;

            var view = this.BindingInflate(Resource.Layout.ChecklistDetailsView, null);

            // The view model has no text source; its labels are static.
            view.FindViewById<TextView>(Resource.Id.checklistDetails_lbl_asset).Text = ChecklistDetailsViewModel.Labels.Asset;

            var set = this.CreateBindingSet<ChecklistDetailsView, ChecklistDetailsViewModel>();
            set.Bind(view.FindViewById<LinearLayout>(Resource.Id.checklistDetails_layout_asset)).For("Click").To(vm => vm.FindAssetCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistDetails_txt_asset)).To(vm => vm.SelectedAsset.Description);
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistDetails_txt_date)).To(vm => vm.SelectedDate);
            set.Bind(view.FindViewById<TextView>(Resource.Id.checklistDetails_txt_date)).For("Click").To(vm => vm.OnDatePickerCommand);
            set.Bind(view.FindViewById<Button>(Resource.Id.checklistDetails_btn_previous)).For("Click").To(vm => vm.PreviousDayCommand);
            set.Bind(view.FindViewById<Button>(Resource.Id.checklistDetails_btn_previous)).For("Visibility").To(vm => vm.ShowPreviousButton).WithConversion("Visibility");
            set.Bind(view.FindViewById<Button>(Resource.Id.checklistDetails_btn_next)).For("Click").To(vm => vm.NextDayCommand);
            set.Bind(view.FindViewById<Button>(Resource.Id.checklistDetails_btn_next)).For("Visibility").To(vm => vm.ShowNextButton).WithConversion("Visibility");
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.checklistDetails_list)).For(x => x.ItemClick).To(vm => vm.ItemSelectedCommand);
            set.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.checklistDetails_list)).For(x => x.ItemLongClick).To(vm => vm.LongClickItemCommand);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.checklistDetails_fab_observations)).For("Click").To(vm => vm.ShowObservationsCommand);
            set.Bind(view.FindViewById<FloatingActionButton>(Resource.Id.checklistDetails_fab_save)).For("Click").To(vm => vm.SaveCommand);
            set.Apply();

            RepeatWhileHeld(view.FindViewById<Button>(Resource.Id.checklistDetails_btn_previous), ViewModel.PreviousDay);
            RepeatWhileHeld(view.FindViewById<Button>(Resource.Id.checklistDetails_btn_next), ViewModel.NextDay);

            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            return view;
        }

        /// <summary>
        /// A long press starts stepping through the days; lifting the finger stops it.
        /// </summary>
        private static void RepeatWhileHeld(Button button, Func<CancellationToken, Task> repeat)
        {
            CancellationTokenSource holding = null;

            button.LongClick += async (sender, e) =>
            {
                holding = new CancellationTokenSource();
                try
                {
                    await repeat(holding.Token);
                }
                catch (TaskCanceledException)
                {
                }
            };

            button.Touch += (sender, e) =>
            {
                if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.Cancel)
                    holding?.Cancel();
                // Not handled, so the button still gets its click and long click.
                e.Handled = false;
            };
        }
    }
}
