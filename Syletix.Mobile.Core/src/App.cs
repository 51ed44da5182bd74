using System.Threading.Tasks;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.Setup;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace Syletix.Mobile.Core
{
    /// <summary>
    /// Registers every service and repository of the core; the platform registers its file manager
    /// and notification service before it.
    /// </summary>
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();
            CreatableTypes().EndingWith("Repository").AsInterfaces().RegisterAsLazySingleton();
            RegisterCustomAppStart<AppStart>();
        }
    }

    /// <summary>
    /// The setup wizard on the first run, sign-in once the app is configured, and the main tabs
    /// while a user is signed in.
    /// </summary>
    public class AppStart : MvxAppStart
    {
        private readonly IUserService _userService;

        public AppStart(IMvxApplication application, IMvxNavigationService navigationService, IUserService userService)
            : base(application, navigationService)
        {
            _userService = userService;
        }

        protected override async Task NavigateToFirstViewModel(object hint = null)
        {
            if (!Preferences.Get("configured", false) && !Preferences.Get("setupFinished", false))
                await NavigationService.Navigate<WelcomeViewModel>();
            else if (Preferences.Get("configured", false) && await _userService.Get() != null)
                await NavigationService.Navigate<MainViewModel>();
            else
                await NavigationService.Navigate<LoginViewModel>();
        }
    }
}
