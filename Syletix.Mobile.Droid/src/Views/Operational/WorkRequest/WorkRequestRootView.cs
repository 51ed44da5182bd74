/*
 * Android activity hosting the work request screen with bottom tabs, bound to
 * WorkRequestRootViewModel. On first creation it has the view model show its initial child view
 * models, then labels the tabs in order, according to which sections the view model reports as
 * shown. Back navigation, including the toolbar home button, asks for a yes/no confirmation before
 * leaving. Permission results are passed to Xamarin.Essentials before the base handling.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Views;
using System;
using AcrDialogs = Acr.UserDialogs;
using CoreResource = Syletix.Mobile.Droid.Resource;

namespace Syletix.Mobile.Droid.Views.Operational.WorkRequest
{
    /// <summary>
    /// Because orientation and screen size changes are declared as handled, rotating the device
    /// does not recreate the activity, so OnCreate and the initial view models do not run again.
    /// </summary>
    [Activity(
        Theme = "@style/AppTheme",
        ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class WorkRequestRootView : MvxActivity<WorkRequestRootViewModel>
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // Must run before OnBackPressed, which uses UserDialogs.Instance to show its
            // confirmation.
            AcrDialogs.UserDialogs.Init(this);
            Title = ViewModel.Title;

            SetContentView(CoreResource.Layout.WorkRequestRootView_Bottom);

            // Skipped when restoring from saved state, so the initial view models are not shown a
            // second time.
            if (bundle == null)
            {                
                ViewModel.ShowInitialViewModelsCommand.Execute((showAttachments, showDetails, showCommentsSolution) =>
                {
                    // Tab text is changed on the UI thread because the callback may arrive on
                    // another thread.
                    RunOnUiThread(() =>
                    {
                        // Request is always tab 0, and each shown section takes the next slot in
                        // the fixed order Details, Attachments, CommentsSolution. For example,
                        // with details hidden and the other two shown, Attachments goes to tab 1
                        // and CommentsSolution to tab 2.
                        var pageIndex = 0;

                        var layout = FindViewById<TabLayout>(CoreResource.Id.navigation);
                        layout.GetTabAt(0).SetText(AppResources.Request);

                        if (showDetails)
                        {
                            pageIndex++;
                            layout.GetTabAt(pageIndex).SetText(AppResources.Details);
                        }

                        if (showAttachments)
                        {
                            pageIndex++;
                            layout.GetTabAt(pageIndex).SetText(AppResources.Attachments);
                        }

                        if (showCommentsSolution)
                        {
                            pageIndex++;
                            layout.GetTabAt(pageIndex).SetText(AppResources.CommentsSolution);
                        }
                    });
                });
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Lets Xamarin.Essentials complete its pending permission requests.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar up arrow is treated as back, so it goes through the same confirmation.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();

                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // The activity closes only when the user answers Yes; No leaves it open.
            Action<bool> confirmAction = (result) =>
            {
                if (result)
                    base.OnBackPressed();
            };

            AcrDialogs.UserDialogs.Instance.Confirm(
               new AcrDialogs.ConfirmConfig()
               {
                   Message = AppResources.WillLoseChangesQuestion,
                   OkText = AppResources.Yes,
                   CancelText = AppResources.No,
                   OnAction = confirmAction
               });
        }
    }
}
