using System;
using Android.App;
using Android.Runtime;
using Syletix.Mobile.Core;
using MvvmCross.Platforms.Android.Views;
using Xamarin.Essentials;

namespace Syletix.Mobile.Droid
{
    /// <summary>
    /// MvvmCross runs Setup, and with it the core's App, for this process whether the launcher, a
    /// notification or a background worker started it.
    /// </summary>
    [Application]
    public class MainApplication : MvxAndroidApplication<Setup, App>
    {
        public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // The workers and receivers reach the application context through Xamarin.Essentials,
            // also when no activity has been started.
            Platform.Init(this);
        }
    }
}
