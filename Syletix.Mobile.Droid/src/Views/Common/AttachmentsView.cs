/*
 * Shows an AttachmentsViewModel's attachment list as a tab, with a floating button that records
 * audio while it is held and swipe-left removal of items with an undo action. OnCreateView
 * inflates the layout into _view, registers a binding from the view model's IsRecording to this
 * fragment's IsRecording, attaches the touch listener and the swipe helper, and then applies the
 * bindings. The IsRecording setter reads _view, so it depends on the inflation done first in
 * OnCreateView. TouchListener starts and stops recording through view model commands, and the
 * button's look follows only from the bound flag.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using Syletix.Mobile.Core.Infraestructure.Services.Models.Attachment;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Droid.Support.SwipeTouch;
using Google.Android.Material.FloatingActionButton;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Syletix.Mobile.Droid.Views.Common
{
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabs, ViewPagerResourceId = Resource.Id.viewpager, Title = "")]
    public class AttachmentsView<TViewModel> : MvxFragment<TViewModel> where TViewModel : AttachmentsViewModel
    {
        View _view;
        private bool _isRecording;

        public bool IsRecording
        {
            get => _isRecording;
            set
            {
                _isRecording = value;
                // Each change swaps the button's icon and tint: the stop icon on orange while
                // recording, the recorder icon on the primary colour otherwise. The drawables and
                // colours come from the current top activity, resolved through the IoC container
                // each time.
                var fabButton = _view.FindViewById<FloatingActionButton>(Resource.Id.fabButton);
                if (value)
                {
                    fabButton.SetImageDrawable(ResourcesCompat.GetDrawable(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity.Resources, Resource.Drawable.stop_recording, null));
                    fabButton.BackgroundTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity, Resource.Color.orange)));
                }
                else
                {
                    fabButton.SetImageDrawable(ResourcesCompat.GetDrawable(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity.Resources, Resource.Drawable.recorder, null));
                    fabButton.BackgroundTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity, Resource.Color.colorPrimary)));
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            HasOptionsMenu = true;
            _view = this.BindingInflate(Resource.Layout.attachments_list_fragment, null);
            var bindingSet = this.CreateBindingSet<AttachmentsView<TViewModel>, AttachmentsViewModel>();

            // This binding is only registered here and takes effect at bindingSet.Apply, after the
            // rest of the view is wired.
            bindingSet.Bind(this).For(v => v.IsRecording).To(vm => vm.IsRecording);

            _view.FindViewById<FloatingActionButton>(Resource.Id.fabButton).SetOnTouchListener(new TouchListener<TViewModel>(ViewModel));
            _view.FindViewById<FloatingActionButton>(Resource.Id.fabButton).BackgroundTintList = ColorStateList.ValueOf(new Color(ContextCompat.GetColor(Activity, Resource.Color.colorPrimary)));

            // Swipe-left handler: looks up the item's position in Items and asks the view model to
            // remove it by index. IndexOf gives -1 for an item not in the list, and that value is
            // passed on unchanged.
            Func<IListItem, bool> callback = (item) =>
            {
                int index = ViewModel.Items.IndexOf((AttachmentDto)item);
                ViewModel.RemoveItemCommand.Execute(index);
                return true;
            };

            // Undo from the snackbar passes the item's Id to the view model rather than an index.
            Action<IListItem> undoCallback = (item) =>
            {
                ViewModel.UndoCommand.Execute(item.Id);
            };

            var swipeOptions = new SwipeOptions<AttachmentDto>()
            {
                OnSwipeLeftBackgroundResourceId = Resource.Color.orange,
                OnSwipeLeftDrawableIconId = Resource.Drawable.trash,
                OnSwipeLeft = callback,
                OnSwipeLeftSnackbarAction = undoCallback,
            };

            MvxRecyclerView recycleView = _view.FindViewById<MvxRecyclerView>(Resource.Id.attachmentsRecyclerView);
            var swipeHelper = new SwipeHelperCallback<AttachmentDto>(swipeOptions, recycleView);
            var touchHelper = new ItemTouchHelper(swipeHelper);
            touchHelper.AttachToRecyclerView(recycleView);

            bindingSet.Apply();
           
            ((AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AppCompatActivity)Activity).SupportActionBar.Show();

            return _view;
        }
    }

    internal class TouchListener<TViewModel> : Java.Lang.Object, View.IOnTouchListener where TViewModel : AttachmentsViewModel
    {
        private TViewModel _viewModel;
        public TouchListener(TViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        /// <summary>
        /// Returning true for every event consumes the touch, so after Down the button keeps
        /// receiving the matching Up. Down starts recording only when no recorder exists or it is
        /// idle, and Up stops only a recorder that is recording, so repeated or stray events do not
        /// start or stop twice.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    if (_viewModel.Recorder == null || !_viewModel.Recorder.IsRecording)
                        _viewModel.AttachAudio.Execute();
                    break;
                case MotionEventActions.Up:
                    if (_viewModel.Recorder != null && _viewModel.Recorder.IsRecording)
                        _viewModel.StopRecordAudio.Execute();
                    break;
            }

            return true;
        }
    }
}
