// Stand-in for MvvmCross (MvvmCross.Mvx): the app-wide IoC container.
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        /// <summary>
        /// Set by MvxSetup.InitializeFramework, which creates a fresh container each time.
        /// </summary>
        public static IMvxIoCProvider IoCProvider { get; internal set; }
    }
}
