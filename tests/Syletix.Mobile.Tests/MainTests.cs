using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Localization;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.Common;
using Syletix.Mobile.Tests.Harness;
using Xamarin.Essentials;
using Xunit;

namespace Syletix.Mobile.Tests;

/// <summary>The main tabs: home menu, synchronization, account; notifications and the auto-sync.</summary>
public class MainTests
{
    [Fact]
    public async Task MainTabsShowTheHomeMenuOfTheUsersPermissions()
    {
        await using var host = await AppHost.SignedIn("admin@demo", "admin123");
        var main = await host.Views.Get<MainViewModel>();
        await main.SetupTabs.ExecuteAsync();

        var home = await host.Views.Get<HomeViewModel>();
        await host.Views.Get<SynchronizationViewModel>();
        await host.Views.Get<AccountViewModel>();
        Assert.Equal(new[] { "WR", "WO", "TPM", "PR", "AS", "AC", "RA", "LP" }, home.Menu.Select(m => m.Id));
        Assert.Equal(AppResources.Hello + ", Ana", home.UserName);

        await home.IconSelected.Run(home.Menu.Single(m => m.Id == "AC"));
        await host.Views.Get<VoucherListViewModel>();
    }

    [Fact]
    public async Task SynchronizationShowsEachAreaAndItsLastError()
    {
        await using var host = await AppHost.SignedIn(sync: false);
        var sync = await host.Open<SynchronizationViewModel>();
        await sync.ForceSynchronizationCommand.ExecuteAsync();
        await sync.LoadSynchronizationStateList.ExecuteAsync();
        Assert.Contains(sync.Items, i => i.Id == "WO");
        Assert.All(sync.Items, i => Assert.True(i.LastSynchronizationDate > DateTime.MinValue && i.Errors == null, i.Id));

        host.Server.Dispose();
        await sync.ForceSynchronizationCommand.ExecuteAsync();
        await sync.LoadSynchronizationStateList.ExecuteAsync();
        var workOrders = sync.Items.Single(i => i.Id == "WO");
        Assert.Equal(AppResources.HostError, workOrders.Errors);
        await sync.ItemSelectedCommand.ExecuteAsync(workOrders);
        Assert.Equal(AppResources.HostError, host.Alerts.Last());
    }

    [Fact]
    public async Task OfflineModeSyncsFirstAndIsLeftOnlyWhenConfirmed()
    {
        await using var host = await AppHost.SignedIn(sync: false);
        var sync = await host.Open<SynchronizationViewModel>();
        Assert.True(sync.OnlineMode);

        host.Dialogs.OnConfirm = c => false;
        await sync.ToggleAirplaneMode.ExecuteAsync();
        Assert.True(sync.OnlineMode);

        host.Dialogs.OnConfirm = c => true;
        await sync.ToggleAirplaneMode.ExecuteAsync();
        Assert.False(sync.OnlineMode);
        Assert.Equal("offline", Preferences.Get("connectionMode", ""));
        Assert.NotEmpty(await host.Resolve<IWorkOrderService>().GetList());

        await sync.ToggleAirplaneMode.ExecuteAsync();
        Assert.True(sync.OnlineMode);
        Assert.Equal("online", Preferences.Get("connectionMode", ""));
    }

    [Fact]
    public async Task AccountShowsTheVersionOpensLinksSendsDiagnosticsOnceAndShowsMyLocation()
    {
        await using var host = await AppHost.SignedIn();
        var account = await host.Open<AccountViewModel>();
        Assert.Equal($"{AppResources.Version} 1.0.0 (1)", account.Version);
        Assert.Equal("tech", account.User.UserName);

        await account.GoToHelp.Run();
        Assert.Equal("http://help.vendor.example/", Browser.LastOpened);

        await account.SendDiagnostic.Run();
        Assert.Contains(AppResources.DiagnosticsSent, host.Toasts);
        Assert.Single(Directory.GetFiles(Path.Combine(host.Folder, "syletix-diagnostics"), "1-*.zip"));
        await account.SendDiagnostic.Run();
        Assert.Equal(AppResources.DiagnosticsAlreadySent, host.Toasts.Last());

        await account.GoToMap.Run();
        Assert.Equal(AppResources.LocationPermissionError, host.Alerts.Last());
        Permissions.OnRequest = p => PermissionStatus.Granted;
        Geolocation.OnGetLocation = r => new Location(-34.6, -58.4);
        await account.GoToMap.Run();
        var map = await host.Views.Get<MapViewModel>();
        Assert.Equal(-34.6, map.Location.Latitude);
    }

    [Fact]
    public async Task SignOutAsksFirstThenEndsTheSessionAndReturnsToSignIn()
    {
        await using var host = await AppHost.SignedIn();
        var main = await host.Views.Get<MainViewModel>();
        var account = await host.Open<AccountViewModel>();

        host.Dialogs.OnConfirm = c => false;
        await account.Logout.Run();
        Assert.True(host.Views.IsShown(main));

        host.Dialogs.OnConfirm = c => c.Message == AppResources.SignOutQuestion;
        await account.Logout.Run();
        await Steps.Until(() => !host.Views.IsShown(main), "the main tabs to close");
        await host.Views.Get<LoginViewModel>();
        Assert.Null(await host.Resolve<IUserService>().Get());
        Assert.Null(await SecureStorage.GetAsync("password"));
    }

    [Fact]
    public async Task HomeSynchronizesAtOnceWhenItOpens()
    {
        await using var host = await AppHost.SignedIn(sync: false);
        Assert.Empty(await host.Resolve<IWorkOrderService>().GetList());
        await host.Open<HomeViewModel>();
        await Steps.Until(() => host.Resolve<IWorkOrderService>().GetList().Result.Count == 1, "the first automatic sync");
        Assert.False(Preferences.Get("firstLogin", true));
    }

    [Fact]
    public async Task SyncNotifiesTaskRemindersAndWorkOrdersNewSinceTheLastSync()
    {
        await using var host = await AppHost.SignedIn();
        Assert.Contains(host.Notifications.Notifications, n => n.Payload["category"] == "TASK_REMINDER");
        Assert.DoesNotContain(host.Notifications.Notifications, n => n.Payload["category"] == "NEW_WORK_ORDER");

        // Another device makes a work order for the user from a work request.
        await host.Server.Call("tech", "tech123", HttpMethod.Post, "/api/mobile/v2/workorders/generate",
            new System.Text.Json.Nodes.JsonObject { ["workRequestIds"] = new System.Text.Json.Nodes.JsonArray(2), ["internal"] = true });
        await host.Resolve<ISynchronizationService>().Synchronize(true);
        var added = Assert.Single(host.Notifications.Notifications, n => n.Payload["category"] == "NEW_WORK_ORDER");
        Assert.StartsWith("#1003", added.Message);
    }
}
