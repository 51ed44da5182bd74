// Stand-in for MvvmCross (MvvmCross.Core.MvxSetup): the framework part of the platform's start.
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;

namespace MvvmCross.Core
{
    public class MvxSetup
    {
        /// <summary>
        /// Makes a fresh Mvx.IoCProvider with the framework's services: the given presenter, the
        /// navigation service, the messenger and a logger factory. The platform services and the
        /// app's Initialize come after it; then IMvxAppStart.StartAsync shows the first view model.
        /// </summary>
        public static IMvxIoCProvider InitializeFramework(IMvxViewPresenter presenter)
        {
            var ioc = new MvxIoCContainer();
            Mvx.IoCProvider = ioc;
            ioc.RegisterSingleton<IMvxViewPresenter>(presenter);
            ioc.RegisterSingleton<ILoggerFactory>(NullLoggerFactory.Instance);
            ioc.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();
            ioc.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
            return ioc;
        }
    }
}
