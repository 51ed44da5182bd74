/*
 * Android activity that shows a work-order task's feedback screen as tabs and is bound to
 * WorkOrderTaskFeedbackRootViewModel. On first creation it runs the view model's
 * ShowInitialViewModelsCommand with a callback. The callback reports whether the attachments,
 * instructive and location tabs exist, then labels the tabs and recomputes their indices. The
 * bound MessageType property then uses those indices and flags to show or hide tabs. Leaving
 * through the back key or the toolbar home button first asks the user to confirm.
 */
using System;
using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.Messaging;
using Syletix.Mobile.Core.ViewModels.WorkOrderTask;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Xamarin.Essentials;

namespace Syletix.Mobile.Droid.Views.Operational.WorkOrderTask
{
    [Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class WorkOrderTaskFeedbackRootView : MvxActivity<WorkOrderTaskFeedbackRootViewModel>
    {
        /// <summary>
        /// Defaults assume the detail tab at 0 and every optional tab present in this order. The
        /// callback in OnCreate rewrites the indices when instructive or attachments are missing.
        /// </summary>
        private int TabInstructiveIndex { get; set; } = 1;
        private int TabSupplyIndex { get; set; } = 2;
        private int TabToolIndex { get; set; } = 3;
        private int TabStaffIndex { get; set; } = 4;
        private int TabSpecialtyIndex { get; set; } = 5;
        private int TabAttachmentsIndex { get; set; } = 6;
        private int TabLocationIndex { get; set; } = 7;
        private int TabDetailIndex { get; set; }
        /// <summary>
        /// These flags are set only by the OnCreate callback and are read by the MessageType
        /// setter. Until the callback runs they are false, so the setter leaves the instructive,
        /// attachments and location tabs hidden or untouched.
        /// </summary>
        private bool ShowAttachments { get; set; }
        private bool ShowInstructive { get; set; }
        private bool ShowLocation { get; set; }

        private MessageType _messageType;
        public MessageType MessageType
        {
            get => _messageType;
            set
            {
                _messageType = value;
                // Only ShowItems and HideItems change tab visibility. Other message types leave the
                // tabs as they are. The staff tab is never hidden here.
                if (_messageType == MessageType.ShowItems || _messageType == MessageType.HideItems)
                {
                    var tabLayout = FindViewById<TabLayout>(Resource.Id.tab_layout);
                    tabLayout.GetTabAt(TabInstructiveIndex).View.Visibility = _messageType == MessageType.ShowItems && ShowInstructive ? ViewStates.Visible : ViewStates.Gone;
                    tabLayout.GetTabAt(TabSupplyIndex).View.Visibility = _messageType == MessageType.ShowItems ? ViewStates.Visible : ViewStates.Gone;
                    tabLayout.GetTabAt(TabToolIndex).View.Visibility = _messageType == MessageType.ShowItems ? ViewStates.Visible : ViewStates.Gone;
                    tabLayout.GetTabAt(TabSpecialtyIndex).View.Visibility = _messageType == MessageType.ShowItems ? ViewStates.Visible : ViewStates.Gone;
                    // Without their tab, the attachments and location indices point at another tab
                    // or past the last one, so they are left alone.
                    if (ShowAttachments)
                        tabLayout.GetTabAt(TabAttachmentsIndex).View.Visibility = _messageType == MessageType.ShowItems ? ViewStates.Visible : ViewStates.Gone;
                    if (ShowLocation)
                        tabLayout.GetTabAt(TabLocationIndex).View.Visibility = _messageType == MessageType.ShowItems ? ViewStates.Visible : ViewStates.Gone;
                }
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Registers this activity with Acr.UserDialogs so that the Confirm call in
            // OnBackPressed has an activity to show its dialog on.
            UserDialogs.Init(this);
            Title = AppResources.WorkOrderTaskFeedback;

            SetContentView(Resource.Layout.screen_wot_feedback_root);

            // BINDING
            var set = this.CreateBindingSet<WorkOrderTaskFeedbackRootView, WorkOrderTaskFeedbackRootViewModel>();
            // Each change of the view model's MessageType runs the setter above. That setter looks
            // up tab_layout, so SetContentView has to run before this binding is applied.
            set.Bind(this).For(v => v.MessageType).To(vm => vm.MessageType);
            set.Apply();

            // When the activity is restored from a bundle, the callback does not run. The Show
            // flags then stay false and every index keeps its default value.
            if (bundle == null)
            {
                ViewModel.ShowInitialViewModelsCommand.Execute((showAttachments, showInstructive, showLocation) =>
                {
                    // The callback may be invoked off the UI thread. Tab views can only be changed
                    // on the UI thread, so the work is posted there.
                    RunOnUiThread(() =>
                    {
                        ShowAttachments = showAttachments;
                        ShowInstructive = showInstructive;
                        ShowLocation = showLocation;

                        var tabLayout = FindViewById<TabLayout>(Resource.Id.tab_layout);
                        tabLayout.GetTabAt(TabDetailIndex).SetText(AppResources.Details);

                        if (showInstructive)
                            tabLayout.GetTabAt(TabInstructiveIndex).SetText(AppResources.Instructive);
                        else
                        {
                            // Without the instructive tab, every tab after the detail tab moves
                            // down by one. TabLocationIndex is not set here because it is computed
                            // below.
                            TabSupplyIndex = 1;
                            TabToolIndex = 2;
                            TabStaffIndex = 3;
                            TabSpecialtyIndex = 4;
                            TabAttachmentsIndex = 5;
                        }

                        tabLayout.GetTabAt(TabSupplyIndex).SetText(AppResources.Material);
                        tabLayout.GetTabAt(TabToolIndex).SetText(AppResources.Tool);
                        tabLayout.GetTabAt(TabStaffIndex).SetText(AppResources.Staff);
                        tabLayout.GetTabAt(TabSpecialtyIndex).SetText(AppResources.Specialty);

                        // The location tab follows attachments only when attachments exist. With
                        // instructive and attachments, location is at 7. With neither, attachments
                        // would be at 5 and location takes that slot, 5. Without instructive but
                        // with attachments, location is at 6.
                        var currentIndex = TabAttachmentsIndex;
                        TabAttachmentsIndex = currentIndex;
                        if (showAttachments)
                        {
                            tabLayout.GetTabAt(TabAttachmentsIndex).SetText(AppResources.Attachments);
                            currentIndex++;
                        }

                        TabLocationIndex = currentIndex;
                        if (showLocation)
                        {
                            tabLayout.GetTabAt(TabLocationIndex).SetText(AppResources.Location);
                        }
                    });
                });
            }
        }

        public override void OnRequestPermissionsResult(
            int requestCode,
            string[] permissions,
            [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Sends the result to Xamarin.Essentials first so that its pending permission requests
            // complete, then to the base activity.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar Up/home button goes through the same confirmation as the back key.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // The activity closes only when the user answers yes. Answering no keeps the screen
            // open with its changes.
            System.Action<bool> action = result =>
            {
                if (result)
                    base.OnBackPressed();
            };

            // Confirm does not block. The method returns right away, and any navigation happens
            // later in the OnAction callback.
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                Message = AppResources.WillLoseChangesQuestion,
                OkText = AppResources.Yes,
                CancelText = AppResources.No,
                OnAction = action
            });

            return;
        }
    }
}
