using System.Reflection;
using System.Text.Json.Nodes;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Core;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Shiny.Notifications;
using Syletix.Mobile.Core;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Services.Implementation;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Example.Services;
using Xamarin.Essentials;
using ZXing.Mobile;

namespace Syletix.Mobile.Tests.Harness;

/// <summary>
/// What the platform does for the core, once per test: a fresh data folder, the server stand-in,
/// a fresh IoC with this host's views, the example host's file manager and notifications, the
/// core's App and its start. Dialogs, scans, location and permissions are answered through the stand-ins' settings.
/// </summary>
public sealed class AppHost : IAsyncDisposable
{
    private AppHost(string folder, Server server)
    {
        Folder = folder;
        Server = server;
    }

    public string Folder { get; }
    public Server Server { get; }
    public Views Views { get; } = new Views();
    public UserDialogsImpl Dialogs { get; } = new UserDialogsImpl();
    public NotificationManager Notifications { get; } = new NotificationManager();

    public IEnumerable<string> Toasts => Dialogs.Toasts.Select(t => t.Message);
    public IEnumerable<string> Alerts => Dialogs.Alerts.Select(a => a.Message);

    /// <summary>
    /// Starts the app; with setupDone the setup wizard is skipped, as after a first run.
    /// </summary>
    public static async Task<AppHost> Start(bool setupDone = true, Action<JsonObject> editData = null)
    {
        var folder = Directory.CreateTempSubdirectory("syletix-test-").FullName;
        var host = new AppHost(folder, await Server.Start(folder, editData));

        FileSystem.AppDataDirectory = Path.Combine(folder, "app");
        Preferences.Set(UserService.DomainUrlKey, host.Server.Url);
        Preferences.Set("deviceId", "demo-device");
        Preferences.Set("setupFinished", setupDone);
        UserDialogs.Instance = host.Dialogs;
        Permissions.Statuses.Clear();
        Permissions.OnRequest = null;
        Geolocation.OnGetLocation = null;
        MobileBarcodeScanner.OnScan = null;
        Browser.LastOpened = null;
        Launcher.LastOpened = null;

        var ioc = MvxSetup.InitializeFramework(host.Views);
        ioc.RegisterSingleton<INotificationManager>(host.Notifications);
        ioc.RegisterSingleton<IFileManagerService>(new FileManagerService());
        ioc.LazyConstructAndRegisterSingleton<INotificationService, NotificationService>();
        new App().Initialize();
        await ioc.Resolve<IMvxAppStart>().StartAsync();
        return host;
    }

    /// <summary>
    /// Signs in on the start's sign-in screen as the platform's user would, and waits for the
    /// main tabs; then, with sync, a full synchronization, as the tabs' first one.
    /// </summary>
    public static async Task<AppHost> SignedIn(string user = "tech@demo", string password = "tech123", Action<JsonObject> editData = null, bool sync = true)
    {
        var host = await Start(editData: editData);
        var login = await host.Views.Get<LoginViewModel>();
        login.Username = user;
        login.Password = password;
        await login.Login.Run();
        await host.Views.Get<MainViewModel>();
        if (sync)
        {
            var synchronization = host.Resolve<ISynchronizationService>();
            await synchronization.Synchronize(true);
            // A test starts from a complete sync: an area that failed fails the test here.
            var failed = (await synchronization.GetList()).Where(a => a.Errors != null).Select(a => $"{a.Id}: {a.Errors}").ToList();
            if (failed.Count > 0)
                throw new InvalidOperationException("The first sync failed: " + string.Join("; ", failed));
        }
        return host;
    }

    public T Resolve<T>() where T : class => Mvx.IoCProvider.Resolve<T>();

    /// <summary>
    /// Navigates as a menu or list of the app would, and returns the view model once it shows.
    /// </summary>
    public async Task<T> Open<T>() where T : IMvxViewModel
    {
        await Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<T>();
        return await Views.Get<T>();
    }

    public async ValueTask DisposeAsync()
    {
        // The home screen's sync timer is static and would outlive the test.
        var timer = typeof(HomeViewModel).GetProperty("_syncTimer", BindingFlags.NonPublic | BindingFlags.Static);
        (timer.GetValue(null) as IDisposable)?.Dispose();
        timer.SetValue(null, null);
        await Task.Delay(50);
        Server.Dispose();
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }
}

/// <summary>
/// The host's views: shows each view model (ViewAppeared once its Initialize ends) and closes it.
/// </summary>
public sealed class Views : IMvxViewPresenter
{
    private readonly List<(IMvxViewModel ViewModel, Task Appeared)> _shown = new();

    public IEnumerable<IMvxViewModel> Shown
    {
        get
        {
            lock (_shown)
                return _shown.Select(s => s.ViewModel).ToList();
        }
    }

    public Task<bool> Show(IMvxViewModel viewModel)
    {
        lock (_shown)
            _shown.Add((viewModel, Appear(viewModel)));
        return Task.FromResult(true);
    }

    public Task<bool> Close(IMvxViewModel viewModel)
    {
        bool removed;
        lock (_shown)
            removed = _shown.RemoveAll(s => ReferenceEquals(s.ViewModel, viewModel)) > 0;
        if (removed)
            viewModel.ViewDestroy();
        return Task.FromResult(removed);
    }

    public bool IsShown(IMvxViewModel viewModel) => Shown.Any(v => ReferenceEquals(v, viewModel));

    /// <summary>
    /// The last view model of type T shown, once its Initialize ended (its failure is thrown).
    /// </summary>
    public async Task<T> Get<T>() where T : IMvxViewModel
    {
        for (var waited = 0; ; waited += 20)
        {
            (IMvxViewModel ViewModel, Task Appeared) shown;
            lock (_shown)
                shown = _shown.LastOrDefault(s => s.ViewModel is T);
            if (shown.ViewModel != null)
            {
                await shown.Appeared.WaitAsync(TimeSpan.FromSeconds(30));
                return (T)shown.ViewModel;
            }
            if (waited > 15000)
                throw new InvalidOperationException($"{typeof(T).Name} not shown; shown: " + string.Join(", ", Shown.Select(v =>
                    v.GetType().Name + (v.InitializeTask?.Exception is Exception e ? $" (Initialize failed: {e.GetType().Name}: {e.Message})" : ""))));
            await Task.Delay(20);
        }
    }

    private static async Task Appear(IMvxViewModel viewModel)
    {
        // A platform view appears once it is built and laid out, not at once.
        await Task.Delay(100);
        await viewModel.InitializeTask.TaskCompleted;
        if (viewModel.InitializeTask.Exception != null)
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(viewModel.InitializeTask.Exception);
        viewModel.ViewAppeared();
    }
}
