using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.Setup;
using Syletix.Mobile.Tests.Harness;
using Xamarin.Essentials;
using Xunit;

namespace Syletix.Mobile.Tests;

/// <summary>Sign-in, sign-up, the first-run setup and the location prompt.</summary>
public class SignInTests
{
    [Fact]
    public async Task SignInResolvesTheSiteAndOpensTheMainTabs()
    {
        await using var host = await AppHost.Start();
        var login = await host.Views.Get<LoginViewModel>();
        Assert.Equal("@", login.Username);

        login.Username = "tech@demo";
        login.Password = "tech123";
        await login.Login.Run();

        await host.Views.Get<MainViewModel>();
        Assert.Equal(host.Server.Url, Preferences.Get("apiUrl", ""));
        Assert.True(Preferences.Get("configured", false));
        // The password is kept in secure storage, not with the plain preferences.
        Assert.Equal("", Preferences.Get("password", ""));
        Assert.Equal("John", (await host.Resolve<IUserService>().Get()).Staff.Names);
    }

    [Fact]
    public async Task UnauthorizedDeviceAsksForAuthorizationOnlyWhenTheUserAgrees()
    {
        await using var host = await AppHost.Start();
        Preferences.Set("deviceId", "new-phone");
        var login = await host.Views.Get<LoginViewModel>();
        login.Username = "tech@demo";
        login.Password = "tech123";

        string question = null;
        host.Dialogs.OnConfirm = c => (question = c.Message) == null;
        await login.Login.Run();
        Assert.Equal(string.Format(AppResources.InvalidDeviceId, "new-phone"), question);
        Assert.DoesNotContain(AppResources.AuthRequestSentSuccessfully, host.Toasts);

        host.Dialogs.OnConfirm = c => true;
        await login.Login.Run();
        Assert.Contains(AppResources.AuthRequestSentSuccessfully, host.Toasts);
        await Steps.Until(() => host.Server.Logged("device new-phone of user tech@demo: pending"), "the server's record of the request");
        Assert.DoesNotContain(host.Views.Shown, v => v is MainViewModel);
        Assert.False(Preferences.Get("configured", false));
    }

    [Fact]
    public async Task SignInChecksItsInputBeforeAskingTheServer()
    {
        await using var host = await AppHost.Start();
        var login = await host.Views.Get<LoginViewModel>();

        login.Username = "";
        await login.Login.Run();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, AppResources.Username), host.Toasts.Last());

        login.Username = "tech@demo";
        login.Password = "";
        await login.Login.Run();
        Assert.Equal(string.Format(AppResources.FieldEmptyError, AppResources.Password), host.Toasts.Last());

        login.Username = "tech@";
        login.Password = "tech123";
        await login.Login.Run();
        Assert.Equal(AppResources.InvalidUsername, host.Toasts.Last());
        Assert.Equal("", Preferences.Get("apiUrl", ""));
    }

    [Fact]
    public async Task SignInReportsAnUnknownSiteAndAWrongPassword()
    {
        await using var host = await AppHost.Start();
        var login = await host.Views.Get<LoginViewModel>();

        login.Username = "tech@nosuch";
        login.Password = "tech123";
        await login.Login.Run();
        Assert.Equal(AppResources.SiteNotExists, host.Toasts.Last());

        login.Username = "tech@demo";
        login.Password = "wrong";
        await login.Login.Run();
        Assert.Equal(AppResources.InvalidCredentials, host.Toasts.Last());
        Assert.False(Preferences.Get("configured", false));
        Assert.Null(await host.Resolve<IUserService>().Get());
        Assert.DoesNotContain(host.Views.Shown, v => v is MainViewModel);
    }

    [Fact]
    public async Task SignUpInEvaluationModeCreatesAUserWhoSignsIn()
    {
        // An evaluation site offers sign-up and takes any device.
        await using var host = await AppHost.Start(editData: d =>
        {
            d["flags"]["valueMobile"] = "1";
            d["settings"]["requireAuthorizedDevice"] = false;
        });
        var login = await host.Views.Get<LoginViewModel>();
        Assert.True(login.ShowRegisterUser);
        await login.GoToRegisterCommand.Run();
        var register = await host.Views.Get<RegisterUserViewModel>();
        register.Username = "tech";
        register.Password = "secret1";
        register.ConfirmPassword = "secret1";
        await register.SignupCommand.ExecuteAsync();
        Assert.Equal("The user name is already taken.", host.Toasts.Last());

        register.Username = "maria";
        register.ConfirmPassword = "secret2";
        await register.SignupCommand.ExecuteAsync();
        Assert.Equal(AppResources.PasswordMustCoincideError, host.Toasts.Last());

        register.ConfirmPassword = "secret1";
        register.Names = "Maria";
        register.Lastname = "Diaz";
        register.Email = "maria@example.org";
        await register.SignupCommand.ExecuteAsync();

        login = await host.Views.Get<LoginViewModel>();
        login.Username = "maria";
        login.Password = "secret1";
        await login.Login.Run();
        await host.Views.Get<MainViewModel>();
        Assert.Equal("Maria", (await host.Resolve<IUserService>().Get()).Staff.Names);
    }

    [Fact]
    public async Task FirstRunSetupStoresTheDeviceAndSiteThenSignsIn()
    {
        await using var host = await AppHost.Start(setupDone: false);
        Preferences.Set("deviceId", null);
        var welcome = await host.Views.Get<WelcomeViewModel>();
        await welcome.GoToNextStep.ExecuteAsync();

        var device = await host.Views.Get<RegisterViewModel>();
        Assert.False(string.IsNullOrEmpty(device.DeviceId));
        Assert.Equal(device.DeviceId, Preferences.Get("deviceId", ""));
        await device.GoToNextStep.ExecuteAsync();

        var site = await host.Views.Get<SiteConfigViewModel>();
        site.ApiUrl = "not an address";
        await site.GoToNextStep.ExecuteAsync();
        Assert.Equal(AppResources.InvalidApiUrl, host.Toasts.Last());
        site.ApiUrl = host.Server.Url;
        await site.GoToNextStep.ExecuteAsync();

        var finished = await host.Views.Get<SetupFinishedViewModel>();
        await finished.GoToNextStep.ExecuteAsync();
        Assert.True(Preferences.Get("setupFinished", false));

        // The site has no domain: "user@local" signs in at the configured address.
        Preferences.Set("deviceId", "demo-device");
        var login = await host.Views.Get<LoginViewModel>();
        Assert.Equal("", login.Username);
        login.Username = "tech@local";
        login.Password = "tech123";
        await login.Login.Run();
        var local = await host.Views.Get<SiteConfigViewModel>();
        Assert.NotSame(site, local);
        Assert.Equal(host.Server.Url, local.ApiUrl);
        // A device the server refuses gets the authorization offer there too.
        Preferences.Set("deviceId", "new-phone");
        host.Dialogs.OnConfirm = c => true;
        await local.GoToNextStep.ExecuteAsync();
        Assert.Contains(AppResources.AuthRequestSentSuccessfully, host.Toasts);
        Preferences.Set("deviceId", "demo-device");
        await local.GoToNextStep.ExecuteAsync();
        await host.Views.Get<MainViewModel>();
        Assert.Equal(1, (await host.Resolve<IUserService>().Get()).Id);
    }

    [Fact]
    public async Task LocationPromptAsksForThePermissionOnceThenOpensTheMainTabs()
    {
        await using var host = await AppHost.Start(editData: d =>
            d["users"][0]["mobileConfiguration"][1]["value"] = "true");
        Permissions.OnRequest = p => PermissionStatus.Granted;
        var login = await host.Views.Get<LoginViewModel>();
        login.Username = "tech@demo";
        login.Password = "tech123";
        await login.Login.Run();

        var prompt = await host.Views.Get<LocationAlertViewModel>();
        Assert.DoesNotContain(host.Views.Shown, v => v is MainViewModel);
        await prompt.Close.ExecuteAsync();
        await host.Views.Get<MainViewModel>();
        Assert.Equal(PermissionStatus.Granted, Permissions.Statuses[typeof(Permissions.LocationAlways)]);
        Assert.False(Preferences.Get("showLocationAlert", true));
    }
}
