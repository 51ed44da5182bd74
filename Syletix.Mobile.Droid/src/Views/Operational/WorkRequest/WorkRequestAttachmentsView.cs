/*
 * Shows a work request's attachments as one tab of the work request screen. It reuses the generic
 * AttachmentsView with the work request attachments view model and adds no behaviour of its own.
 */
#region using

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Droid.Views.Common;
using Google.Android.Material.FloatingActionButton;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syletix.Mobile.Droid.Support.SwipeTouch;
using AndroidX.RecyclerView.Widget;
using Syletix.Mobile.Core.Infraestructure.Services.Models;
using AndroidX.AppCompat.Widget;
using static AndroidX.AppCompat.Widget.SearchView;

#endregion

namespace Syletix.Mobile.Droid.Views.Operational.WorkRequest
{
    /// <summary>
    /// Places the fragment as a tab page, using the navigation tab layout and the viewpager, inside
    /// the activity that hosts WorkRequestRootViewModel. The tab's own title is empty.
    /// </summary>
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.navigation, ViewPagerResourceId = Resource.Id.viewpager, Title = "", ActivityHostViewModelType = typeof(WorkRequestRootViewModel))]
    public class WorkRequestAttachmentsView : AttachmentsView<WorkRequestAttachmentsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Only delegates to the base class, so all layout and bindings come from
            // AttachmentsView.
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
