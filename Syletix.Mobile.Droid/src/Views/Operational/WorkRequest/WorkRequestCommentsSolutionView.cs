/*
 * Shows a tab page with a text field for the work request's solution comments. It sits in the tab
 * layout and view pager of the activity that hosts WorkRequestRootViewModel. After binding, it
 * turns on the up arrow in the host's action bar. The host must be an AppCompatActivity, or the
 * casts fail.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.WorkRequest;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
namespace Syletix.Mobile.Droid.Views.Operational.WorkRequest
{
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.navigation, 
        ViewPagerResourceId = Resource.Id.viewpager,
        Title = "", ActivityHostViewModelType = typeof(WorkRequestRootViewModel))]
    public class WorkRequestCommentsSolutionView : MvxFragment<WorkRequestCommentsSolutionViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // Inflates with a null root and no attach, because the view pager adds the returned
            // view itself.
            View view = this.BindingInflate(Resource.Layout.work_request_comments_solution, null);
            var set = this.CreateBindingSet<WorkRequestCommentsSolutionView, WorkRequestCommentsSolutionViewModel>();
            // Binding through the WorkRequest path means the field edits CommentsSolution on
            // whichever WorkRequest the view model holds.
            set.Bind(view.FindViewById<TextView>(Resource.Id.solutionEditText)).For(v => v.Text).To(vm => vm.WorkRequest.CommentsSolution);
            set.Apply();
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.SetHomeButtonEnabled(true);
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ((AndroidX.AppCompat.App.AppCompatActivity)Activity).SupportActionBar.Show();
            return view;
        }
    }
}
