/*
 * Shows the home screen as an MvvmCross fragment and binds the user name, layout text, profile
 * picture and carousel item clicks to the view model. Creating the view also registers a back
 * callback tied to this fragment. That callback opens the device home screen instead of navigating
 * back, and the action bar is hidden and its up button turned off.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Droid.Support.Converter;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Converters;
using MvvmCross.DroidX.RecyclerView;
using AndroidX.Activity;
using AndroidX.Lifecycle;
using AndroidX.AppCompat.App;

namespace Syletix.Mobile.Droid.Views
{
    /// <summary>
    /// Placed in the same content frame as the other main screens and added to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainViewModel), Resource.Id.content_frame, true)]
    public class HomeView : MvxFragment<HomeViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            /* Gets the View to show on the Fragment */
            View view = this.BindingInflate(Resource.Layout.HomeView, null);
            var bindingSet = this.CreateBindingSet<HomeView, HomeViewModel>();



            /* Data send from Property inside de ViewModel */
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblName)).To(vm => vm.UserName);
            bindingSet.Bind(view.FindViewById<TextView>(Resource.Id.lblLayout)).To(vm => vm.Layout);
            // The converter instance is passed directly with a null parameter to turn
            // ProfilePicture into the ImageView's bitmap.
            bindingSet.Bind(view.FindViewById<ImageView>(Resource.Id.imgDisplayResource)).For("Bitmap").To(vm => vm.ProfilePicture).WithConversion(new MvxInMemoryImageValueConverter(), null);
            // A carousel item click runs IconSelected with the clicked item.
            bindingSet.Bind(view.FindViewById<MvxRecyclerView>(Resource.Id.layoutCarrousel)).For(x => x.ItemClick).To(vm => vm.IconSelected);
            bindingSet.Apply();


            /* Handle back button using ComponentActivity */
            ((ComponentActivity)RequireActivity()).OnBackPressedDispatcher.AddCallback(this, new BackPressed(Activity as ComponentActivity));

            ((AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.SetHomeButtonEnabled(false);
            ((AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(false);
            ((AndroidX.AppCompat.App.AppCompatActivity)this.Activity).SupportActionBar.Hide();

            return view;
        }

        /* Class to handle back button */
        class BackPressed : OnBackPressedCallback
        {
            /// <summary>
            /// Kept so the back handler can start an activity from the hosting activity.
            /// </summary>
            readonly ComponentActivity _activity;
            /// <summary>
            /// Passing true enables the callback from the start, so back presses are intercepted as
            /// soon as it is registered.
            /// </summary>
            public BackPressed(ComponentActivity activity) : base(true)
            {
                _activity = activity;
            }
            /// <summary>
            /// The intent targets the launcher's home category, so the app is moved to the
            /// background rather than closed or sent back a screen.
            /// </summary>
            public override void HandleOnBackPressed()
            {
                var startMain = new Intent(Intent.ActionMain);
                startMain.AddCategory(Intent.CategoryHome);
                // NewTask starts the launcher in its own task, separate from this app's task.
                startMain.SetFlags(ActivityFlags.NewTask);
                _activity.StartActivity(startMain);
            }
        }
    }
}
