using Android.App;
using MvvmCross.Platforms.Android.Views;

namespace Syletix.Mobile.Droid.Views
{
    /// <summary>
    /// The launcher: it waits for Setup, then the core's app start opens the first screen (setup
    /// wizard, sign-in or the main tabs). NoHistory keeps it off the back stack.
    /// </summary>
    [Activity(MainLauncher = true, NoHistory = true, Theme = "@style/Welcome.Theme.Dark")]
    public class SplashView : MvxSplashScreenActivity
    {
    }
}
