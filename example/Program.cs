using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Core;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Shiny.Notifications;
using Syletix.Mobile.Core;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Core.Services.Implementation;
using Syletix.Mobile.Core.ViewModels;
using Syletix.Mobile.Core.ViewModels.WorkOrder;
using Syletix.Mobile.Example.Services;
using Xamarin.Essentials;
using ZXing.Mobile;

namespace Syletix.Mobile.Example
{
    /// <summary>
    /// The host on this machine, doing Android's part: it registers the platform services, runs
    /// the core's App and app start, and shows the view model on top as text. Typed lines set its
    /// properties, run its commands or methods or go back; dialogs, scans, the signature pad and
    /// permissions are answered at the prompt. Options: --domain URL (the domain directory),
    /// --data FOLDER (the app's data), --device-id ID (this device's id, taken on the first
    /// start), --location LAT,LON (the device's position).
    /// </summary>
    public static class Program
    {
        private const string Help =
            "  set NAME VALUE | NAME=VALUE  set a property (text, number, y/n, yyyy-MM-dd [HH:mm], enum name, or a list item by its\n" +
            "                               number); NAME may be a path (WorkRequest.Observations), a number picking a list's\n" +
            "                               item (CustomFields.1.Value)\n" +
            "  run COMMAND [ARG]            run a command, or else the view model's method of that name (ARG: a value or the number\n" +
            "                               of a list item)\n" +
            "  tab N                        show tab N of a tab screen\n" +
            "  back                         close the screen on top\n" +
            "  location LAT,LON | off       the device's position\n" +
            "  show (or an empty line)      show the screen again\n" +
            "  quit                         leave";

        private static readonly ConsolePresenter Presenter = new ConsolePresenter();
        private static readonly object InputGate = new object();
        private static IMvxNavigationService _navigationService;
        private static Location _location;
        // Dialogs waiting for an answer; a scanner covered the view.
        private static int _asking;
        private static bool _reappear;

        public static async Task Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (var i = 0; i + 1 < args.Length; i += 2)
                options[args[i].TrimStart('-')] = args[i + 1];

            if (options.TryGetValue("data", out var data))
                FileSystem.AppDataDirectory = Path.GetFullPath(data);
            Directory.CreateDirectory(FileSystem.AppDataDirectory);
            // The core logs its errors through Trace.
            Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(FileSystem.AppDataDirectory, "trace.log")));
            Trace.AutoFlush = true;

            if (options.TryGetValue("domain", out var domain))
                Preferences.Set(UserService.DomainUrlKey, domain);
            // The platform's id of this device, as Android supplies it, kept from the first start.
            if (string.IsNullOrEmpty(Preferences.Get("deviceId", "")))
                Preferences.Set("deviceId", options.TryGetValue("device-id", out var deviceId) ? deviceId : Guid.NewGuid().ToString());
            if (options.TryGetValue("location", out var location))
                _location = ParseLocation(location);

            AnswerAtThePrompt();

            var ioc = MvxSetup.InitializeFramework(Presenter);
            ioc.RegisterSingleton<INotificationManager>(new NotificationManager());
            ioc.LazyConstructAndRegisterSingleton<IFileManagerService, FileManagerService>();
            ioc.LazyConstructAndRegisterSingleton<INotificationService, NotificationService>();
            new App().Initialize();
            _navigationService = ioc.Resolve<IMvxNavigationService>();

            Say($"Data {FileSystem.AppDataDirectory}, domain directory {Preferences.Get(UserService.DomainUrlKey, UserService.DefaultDomainUrl)}, device {Preferences.Get("deviceId", "")}. Type help for the commands.");
            await Settle(ioc.Resolve<IMvxAppStart>().StartAsync());

            while (true)
            {
                Presenter.Print();
                var line = Ask(">");
                if (line == null || line == "quit")
                    break;

                try
                {
                    await Settle(Execute(line));
                }
                catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
                {
                    Say(ex.Message);
                }
            }
        }

        /// <summary>
        /// The dialogs, permissions and scanner ask at the prompt; toasts and alerts are printed.
        /// </summary>
        private static void AnswerAtThePrompt()
        {
            var dialogs = (UserDialogsImpl)UserDialogs.Instance;
            dialogs.OnToast = toast => Say($"[toast] {toast.Message}");
            dialogs.OnAlert = alert => Say($"[alert] {alert.Title}: {alert.Message}");
            dialogs.OnLoading = title =>
            {
                if (title != null)
                    Say($"[loading] {title}");
            };
            dialogs.OnConfirm = confirm => IsYes(Dialog($"[confirm] {confirm.Title}: {confirm.Message} (y = {confirm.OkText ?? "OK"}, n = {confirm.CancelText ?? "Cancel"})"));
            dialogs.OnActionSheet = sheet =>
            {
                Say($"[choose] {sheet.Title}");
                for (var i = 0; i < sheet.Options.Count; i++)
                    Say($"  {i + 1}. {sheet.Options[i].Text}");
                return int.TryParse(Dialog("number (empty = cancel)"), out var n) && n >= 1 && n <= sheet.Options.Count ? sheet.Options[n - 1] : null;
            };
            dialogs.OnDatePrompt = prompt => DateTime.TryParse(Dialog($"[date] yyyy-MM-dd (now {prompt.SelectedDate:yyyy-MM-dd}; empty = cancel)"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : (DateTime?)null;
            dialogs.OnTimePrompt = prompt => TimeSpan.TryParse(Dialog($"[time] HH:mm (now {prompt.SelectedTime:hh\\:mm}; empty = cancel)"), CultureInfo.InvariantCulture, out var time) ? time : (TimeSpan?)null;
            Permissions.OnRequest = permission => IsYes(Dialog($"[permission] allow {permission.GetType().Name}? (y/n)")) ? PermissionStatus.Granted : PermissionStatus.Denied;
            Geolocation.OnGetLocation = request => _location;
            MobileBarcodeScanner.OnScan = scanOptions =>
            {
                _reappear = true;
                var code = Dialog($"[scan] code ({string.Join(", ", scanOptions.PossibleFormats)}; empty = close the scanner)");
                return string.IsNullOrEmpty(code) ? null : code;
            };
        }

        internal static byte[] Signature()
        {
            var path = Dialog("[signature] path of the signature image (empty = blank pad)");
            return string.IsNullOrEmpty(path) ? null : File.ReadAllBytes(path);
        }

        private static Task Execute(string line)
        {
            var target = Presenter.Current;
            var (verb, rest) = SplitFirst(line);
            switch (verb)
            {
                case "":
                case "show":
                    return Task.CompletedTask;
                case "help":
                    Say(Help);
                    return Task.CompletedTask;
                case "back":
                    return Presenter.Back(_navigationService);
                case "tab":
                    Presenter.SelectTab(int.Parse(rest));
                    return Task.CompletedTask;
                case "location":
                    _location = rest == "off" ? null : ParseLocation(rest);
                    return Task.CompletedTask;
                case "run":
                    return Run(target, rest);
                case "set":
                    var (name, value) = SplitFirst(rest);
                    return Set(target, name, value);
            }

            var equals = line.IndexOf('=');
            if (equals > 0)
                return Set(target, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());

            Say("Unknown command; type help.");
            return Task.CompletedTask;
        }

        private static Task Run(object target, string text)
        {
            var (name, argument) = SplitFirst(text);
            var property = Commands(target).FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            // No command of that name: the view model's method, as a view calls it (WorkOrderViewModel.RemoveItemCommand).
            if (property == null)
            {
                var argumentType = ParameterType(Method(target, name));
                var value = argument == "" || argumentType == null ? null : ToValue(target, argument, argumentType, null);
                return Run(() => CallMethod(target, name, value) as Task ?? Task.CompletedTask);
            }
            var command = (ICommand)property.GetValue(target);
            var type = ParameterType(command);
            var parameter = argument == "" || type == null ? null : ToValue(target, argument, type, null);
            if (!command.CanExecute(parameter))
            {
                Say($"{property.Name} can't run now.");
                return Task.CompletedTask;
            }
            return Run(() => ExecuteCommand(command, parameter));
        }

        private static Task Run(Func<Task> work)
        {
            var browser = Browser.LastOpened;
            var launcher = Launcher.LastOpened;
            return Task.Run(async () =>
            {
                await work();
                // What the device would open in another app.
                if (Browser.LastOpened != browser)
                    Say($"[browser] {Browser.LastOpened}");
                if (Launcher.LastOpened != launcher)
                    Say($"[opened] {Launcher.LastOpened}");
                // The view shows again once the scanner closes.
                if (_reappear)
                {
                    _reappear = false;
                    ConsolePresenter.Appear(Presenter.Current);
                }
            });
        }

        public static Task Set(object target, string name, string text)
        {
            // A dotted name sets a property of an object the view model holds (WorkRequest.Observations),
            // a number picking a list's item (CustomFields.1.Value).
            var dot = name.LastIndexOf('.');
            if (dot > 0)
            {
                foreach (var part in name.Substring(0, dot).Split('.'))
                    target = (int.TryParse(part, out var number) && target is IEnumerable list ? list.Cast<object>().ElementAtOrDefault(number - 1)
                        : target.GetType().GetProperties().FirstOrDefault(p => p.Name.Equals(part, StringComparison.OrdinalIgnoreCase))?.GetValue(target))
                        ?? throw new ArgumentException($"No object {part}.");
                name = name.Substring(dot + 1);
            }
            var property = target.GetType().GetProperties().FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0)
                ?? throw new ArgumentException($"No property {name}.");
            if (property.SetMethod?.IsPublic != true)
                throw new ArgumentException($"{property.Name} is read-only.");

            var value = text == "null" ? null : ToValue(target, text, property.PropertyType, property.Name);
            return Task.Run(() => property.SetValue(target, value));
        }

        public static Task ExecuteCommand(ICommand command, object parameter)
        {
            if (command is IMvxAsyncCommand asyncCommand)
                return asyncCommand.ExecuteAsync(parameter);

            var typed = command.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxAsyncCommand<>));
            if (typed != null)
                return (Task)typed.GetMethod("ExecuteAsync").Invoke(command, BindingFlags.DoNotWrapExceptions, null, new[] { parameter }, null);

            command.Execute(parameter);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Calls the view model's public method of that name with its one argument (a CancellationToken
        /// gets none) and returns what it returns (its work, for an async one).
        /// </summary>
        public static object CallMethod(object viewModel, string name, object argument)
        {
            var method = Method(viewModel, name);
            var arguments = method.GetParameters().Select(p => p.ParameterType == typeof(CancellationToken) ? CancellationToken.None : argument).ToArray();
            return method.Invoke(viewModel, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        private static MethodInfo Method(object viewModel, string name)
            => viewModel.GetType().GetMethods().FirstOrDefault(m => m.Name.Equals(name, StringComparison.OrdinalIgnoreCase) && !m.IsSpecialName
                && m.GetParameters().Count(p => p.ParameterType != typeof(CancellationToken)) <= 1)
                ?? throw new ArgumentException($"No command or method {name}.");

        private static Type ParameterType(MethodInfo method)
            => method.GetParameters().Select(p => p.ParameterType).FirstOrDefault(t => t != typeof(CancellationToken));

        internal static IEnumerable<PropertyInfo> Commands(object viewModel)
            => viewModel.GetType().GetProperties().Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0);

        internal static Type ParameterType(ICommand command)
            => command?.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxCommand<>))?.GetGenericArguments()[0];

        /// <summary>
        /// The text as the type, or else the list item of that type with the number given
        /// (preferring a list named after the property, e.g. States for State).
        /// </summary>
        private static object ToValue(object target, string text, Type type, string propertyName)
        {
            if (TryConvert(text, type, out var value))
                return value;

            if (int.TryParse(text, out var number) && number >= 1)
            {
                var item = ConsolePresenter.Lists(target)
                    .Where(list => list.Items.Count >= number && type.IsInstanceOfType(list.Items[number - 1]))
                    .OrderByDescending(list => propertyName != null && list.Name.StartsWith(propertyName, StringComparison.OrdinalIgnoreCase))
                    .Select(list => list.Items[number - 1])
                    .FirstOrDefault();
                if (item != null)
                    return item;
            }

            if (type == typeof(object))
                return text;
            throw new ArgumentException($"'{text}' is no {type.Name}.");
        }

        private static bool TryConvert(string text, Type type, out object value)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            value = null;
            if (type == typeof(string))
                value = text;
            else if (type == typeof(bool))
                value = IsYes(text) ? true : text is "n" or "no" or "false" or "0" ? false : null;
            else if (type.IsEnum)
                value = Enum.TryParse(type, text, true, out var member) ? member : null;
            else if (type == typeof(DateTime))
                value = DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
            else if (type == typeof(TimeSpan))
                value = TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var time) ? time : null;
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                try
                {
                    value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                }
            }
            return value != null;
        }

        /// <summary>
        /// Waits until what the line started has shown its result: the screen on top has
        /// initialized and the work ended (or, waiting on a screen it opened, let it show) and
        /// nothing changed for a moment.
        /// </summary>
        private static async Task Settle(Task work)
        {
            _ = work.ContinueWith(t => Report(t.Exception, null), TaskContinuationOptions.OnlyOnFaulted);
            var start = Presenter.Version;
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (DateTime.UtcNow < deadline || _asking > 0)
            {
                var changed = Presenter.Changed;
                var ready = Presenter.Top?.Ready ?? Task.CompletedTask;
                var quiet = DateTime.UtcNow - Presenter.LastActivity > TimeSpan.FromMilliseconds(300);
                if (_asking > 0 || !ready.IsCompleted)
                    await Task.WhenAny(ready, changed, Task.Delay(200));
                else if (!work.IsCompleted && Presenter.Version == start)
                    await Task.WhenAny(work, changed, Task.Delay(200));
                else if (quiet)
                    return;
                else
                    await Task.Delay(100);
            }
            Say("(still working; an empty line shows the screen again)");
        }

        private static string Dialog(string prompt)
        {
            Interlocked.Increment(ref _asking);
            try
            {
                return Ask(prompt);
            }
            finally
            {
                Interlocked.Decrement(ref _asking);
            }
        }

        private static string Ask(string prompt)
        {
            lock (InputGate)
            {
                Console.Write(prompt + " ");
                var line = Console.ReadLine();
                // Typed lines read from a file or pipe are echoed, so the transcript shows them.
                if (Console.IsInputRedirected)
                    Console.WriteLine(line);
                Presenter.Touch();
                return line?.Trim();
            }
        }

        internal static void Say(string text)
        {
            Console.WriteLine(text);
            Presenter.Touch();
        }

        internal static void Report(Exception exception, string where)
        {
            if (exception is AggregateException aggregate)
                exception = aggregate.Flatten().InnerException;
            Trace.TraceError($"{where}: {exception}");
            Say($"! {(where == null ? "" : where + ": ")}{exception.GetType().Name}: {exception.Message} (trace.log has the details)");
        }

        private static bool IsYes(string answer) => answer is "y" or "yes" or "true" or "1";

        private static (string, string) SplitFirst(string text)
        {
            var space = text.IndexOf(' ');
            return space < 0 ? (text, "") : (text.Substring(0, space), text.Substring(space + 1).Trim());
        }

        private static Location ParseLocation(string text)
        {
            var parts = text.Split(',');
            return new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The host's views: a stack of screens, each a view model (a tab host with the tabs its setup
    /// command opens). The main tabs are the root once shown, as on Android.
    /// </summary>
    public class ConsolePresenter : IMvxViewPresenter
    {
        private const int ShownItems = 25;

        private readonly object _gate = new object();
        private readonly List<Screen> _stack = new List<Screen>();
        private readonly HashSet<IMvxViewModel> _closedEarly = new HashSet<IMvxViewModel>();
        private Screen _collecting;
        private TaskCompletionSource<bool> _changed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public class Screen
        {
            public IMvxViewModel ViewModel { get; set; }
            public List<IMvxViewModel> Tabs { get; } = new List<IMvxViewModel>();
            public int Tab { get; set; }
            public Task Ready { get; set; } = Task.CompletedTask;
            public IMvxViewModel Current => Tabs.Count > 0 ? Tabs[Math.Min(Tab, Tabs.Count - 1)] : ViewModel;
        }

        public int Version { get; private set; }

        public DateTime LastActivity { get; private set; } = DateTime.UtcNow;

        public Task Changed
        {
            get
            {
                lock (_gate)
                    return _changed.Task;
            }
        }

        public Screen Top
        {
            get
            {
                lock (_gate)
                    return _stack.LastOrDefault();
            }
        }

        public IMvxViewModel Current => Top?.Current;

        public Task<bool> Show(IMvxViewModel viewModel)
        {
            Screen screen = null;
            IMvxViewModel covered = null;
            var dropped = new List<Screen>();
            lock (_gate)
            {
                // Closed by its own Initialize before its view showed.
                if (_closedEarly.Remove(viewModel))
                    return Task.FromResult(false);
                if (_collecting != null)
                    _collecting.Tabs.Add(viewModel);
                else
                {
                    covered = Current;
                    if (viewModel is MainViewModel)
                    {
                        dropped.AddRange(_stack);
                        _stack.Clear();
                    }
                    screen = new Screen { ViewModel = viewModel };
                    _stack.Add(screen);
                }
            }

            if (viewModel is INotifyPropertyChanged notifier)
                notifier.PropertyChanged += OnPropertyChanged;
            // The signature pad of the Android view: here an image file.
            if (viewModel is WorkOrderComplementaryTaskSignatureViewModel signature)
                signature.GetData = () => Task.FromResult(Program.Signature());
            foreach (var old in dropped)
                Destroy(old.Tabs.Prepend(old.ViewModel));
            if (screen != null)
            {
                if (dropped.Count == 0)
                    covered?.ViewDisappearing();
                screen.Ready = AppearAsync(screen);
            }
            NotifyChanged();
            return Task.FromResult(true);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            var closed = new List<IMvxViewModel>();
            bool wasCurrent;
            lock (_gate)
            {
                wasCurrent = Current == viewModel || Top?.ViewModel == viewModel;
                var screen = _stack.FirstOrDefault(s => s.ViewModel == viewModel);
                var host = _stack.FirstOrDefault(s => s.Tabs.Contains(viewModel));
                if (screen != null)
                {
                    _stack.Remove(screen);
                    closed.Add(viewModel);
                    closed.AddRange(screen.Tabs);
                }
                else if (host != null)
                {
                    host.Tabs.Remove(viewModel);
                    closed.Add(viewModel);
                }
                else
                {
                    _closedEarly.Add(viewModel);
                    return Task.FromResult(false);
                }
            }

            if (wasCurrent)
                viewModel.ViewDisappearing();
            Destroy(closed);
            if (wasCurrent)
                Appear(Current);
            NotifyChanged();
            return Task.FromResult(true);
        }

        public Task Back(IMvxNavigationService navigationService)
        {
            var screen = Top;
            lock (_gate)
            {
                if (_stack.Count <= 1)
                {
                    Program.Say("This is the first screen; quit leaves the app.");
                    return Task.CompletedTask;
                }
            }
            return navigationService.Close(screen.ViewModel);
        }

        public void SelectTab(int number)
        {
            var screen = Top;
            if (screen == null || number < 1 || number > screen.Tabs.Count)
            {
                Program.Say("No such tab.");
                return;
            }
            var old = screen.Current;
            screen.Tab = number - 1;
            old.ViewDisappearing();
            Appear(screen.Current);
            NotifyChanged();
        }

        public void Touch() => LastActivity = DateTime.UtcNow;

        public static void Appear(IMvxViewModel viewModel)
        {
            try
            {
                viewModel?.ViewAppeared();
            }
            catch (Exception ex)
            {
                Program.Report(ex, $"{Name(viewModel)}.ViewAppeared");
            }
        }

        /// <summary>
        /// The screen shows once its view model has initialized; a tab host then opens its tabs
        /// (as the Android views do on creation) and the first tab shows.
        /// </summary>
        private async Task AppearAsync(Screen screen)
        {
            await Task.Yield();
            await Initialized(screen.ViewModel);

            var setup = Program.Commands(screen.ViewModel).FirstOrDefault(p => p.Name == "SetupTabs" || p.Name == "ShowInitialViewModelsCommand");
            if (setup != null)
            {
                lock (_gate)
                    _collecting = screen;
                try
                {
                    await Program.ExecuteCommand((ICommand)setup.GetValue(screen.ViewModel), null);
                }
                catch (Exception ex)
                {
                    Program.Report(ex, $"{Name(screen.ViewModel)}.{setup.Name}");
                }
                finally
                {
                    lock (_gate)
                        _collecting = null;
                }
                foreach (var tab in screen.Tabs.ToList())
                    await Initialized(tab);
            }

            if (Top == screen)
            {
                Appear(screen.ViewModel);
                if (screen.Tabs.Count > 0)
                    Appear(screen.Current);
            }
            NotifyChanged();
        }

        private static async Task Initialized(IMvxViewModel viewModel)
        {
            var initialize = viewModel.InitializeTask;
            if (initialize == null)
                return;
            await initialize.TaskCompleted;
            if (initialize.Exception != null)
                Program.Report(initialize.Exception, $"{Name(viewModel)}.Initialize");
        }

        private void Destroy(IEnumerable<IMvxViewModel> viewModels)
        {
            foreach (var viewModel in viewModels)
            {
                if (viewModel is INotifyPropertyChanged notifier)
                    notifier.PropertyChanged -= OnPropertyChanged;
                try
                {
                    viewModel.ViewDestroy(true);
                }
                catch (Exception ex)
                {
                    Program.Report(ex, $"{Name(viewModel)}.ViewDestroy");
                }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => Touch();

        private void NotifyChanged()
        {
            TaskCompletionSource<bool> changed;
            lock (_gate)
            {
                Version++;
                changed = _changed;
                _changed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
            changed.TrySetResult(true);
            Touch();
        }

        /// <summary>
        /// The screen on top: its title, the stack, the tabs, the view model's properties and
        /// lists (numbered items) and its commands.
        /// </summary>
        public void Print()
        {
            Screen screen;
            List<string> stack;
            lock (_gate)
            {
                screen = _stack.LastOrDefault();
                stack = _stack.Select(s => Name(s.ViewModel)).ToList();
            }
            if (screen == null)
            {
                Program.Say("(no screen)");
                return;
            }

            var viewModel = screen.Current;
            Console.WriteLine();
            Console.WriteLine($"== {Title(screen.ViewModel)}   [{string.Join(" > ", stack)}]");
            if (screen.Tabs.Count > 0)
                Console.WriteLine("tabs: " + string.Join("  ", screen.Tabs.Select((t, i) => $"{i + 1}.{Name(t)}{(t == viewModel ? "*" : "")}")));

            foreach (var property in Properties(viewModel))
            {
                object value;
                try
                {
                    value = property.GetValue(viewModel);
                }
                catch (Exception ex)
                {
                    var inner = ex.InnerException ?? ex;
                    Console.WriteLine($"  {property.Name} ! {inner.GetType().Name}: {inner.Message}");
                    continue;
                }

                if (value is IEnumerable list && !(value is string) && !(value is byte[]))
                {
                    var items = list.Cast<object>().ToList();
                    Console.WriteLine($"  {property.Name}: {items.Count} item(s)");
                    for (var i = 0; i < items.Count && i < ShownItems; i++)
                        Console.WriteLine($"    {i + 1}. {Text(items[i], 0)}");
                    if (items.Count > ShownItems)
                        Console.WriteLine($"    ... {items.Count - ShownItems} more");
                }
                else
                    Console.WriteLine($"  {property.Name} = {Text(value, 0)}{(property.SetMethod?.IsPublic == true ? "" : "  (read-only)")}");
            }

            var commands = Program.Commands(viewModel).Select(p =>
            {
                var type = Program.ParameterType(p.GetValue(viewModel) as ICommand);
                return type == null ? p.Name : $"{p.Name} <{type.Name}>";
            });
            Console.WriteLine("  commands: " + string.Join(", ", commands));
        }

        /// <summary>
        /// The view model's lists, as (name, items).
        /// </summary>
        public static IEnumerable<(string Name, List<object> Items)> Lists(object viewModel)
        {
            foreach (var property in Properties(viewModel))
            {
                var value = Read(property, viewModel);
                if (value is IEnumerable list && !(value is string) && !(value is byte[]))
                    yield return (property.Name, list.Cast<object>().ToList());
            }
        }

        // What a view binds: the view model's own properties, not its commands, callbacks or texts.
        private static IEnumerable<PropertyInfo> Properties(object viewModel)
            => viewModel.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.GetMethod?.IsPublic == true
                && p.DeclaringType.Assembly != typeof(MvxViewModel).Assembly && p.Name != "TextSource"
                && !typeof(ICommand).IsAssignableFrom(p.PropertyType) && !typeof(Delegate).IsAssignableFrom(p.PropertyType));

        private static string Name(object viewModel)
        {
            var name = viewModel?.GetType().Name ?? "";
            return name.EndsWith("ViewModel") ? name.Substring(0, name.Length - "ViewModel".Length) : name;
        }

        private static string Title(object viewModel)
            => viewModel.GetType().GetProperty("Title")?.GetValue(viewModel) is string title && title != "" ? title : Name(viewModel);

        /// <summary>
        /// A value as one line: plain values as they are, an object by its ToString when it has
        /// one, else by its non-empty properties (a nested object by its description or name).
        /// </summary>
        private static string Text(object value, int depth)
        {
            switch (value)
            {
                case null:
                    return "-";
                case string text:
                    return text;
                case DateTime date:
                    return date.TimeOfDay == TimeSpan.Zero ? date.ToString("yyyy-MM-dd") : date.ToString("yyyy-MM-dd HH:mm");
                case byte[] bytes:
                    return $"({bytes.Length} bytes)";
                case IEnumerable list:
                    return $"({list.Cast<object>().Count()} items)";
            }

            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is decimal || value is TimeSpan || value is Guid)
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type.GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object))
                return value.ToString();

            var properties = type.GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.GetMethod?.IsPublic == true);
            if (depth > 0)
            {
                var named = new[] { "Description", "Name", "Title", "Number", "Id" }.Select(n => properties.FirstOrDefault(p => p.Name == n)).FirstOrDefault(p => p != null);
                return named == null ? type.Name : Text(Read(named, value), depth + 1);
            }

            var parts = new List<string>();
            foreach (var property in properties)
            {
                var propertyValue = Read(property, value);
                if (propertyValue == null || propertyValue is "" || propertyValue is false || propertyValue is byte[]
                    || (propertyValue is IEnumerable list && !(propertyValue is string) && !list.Cast<object>().Any()))
                    continue;
                parts.Add($"{property.Name}={Text(propertyValue, depth + 1)}");
            }
            var line = string.Join("; ", parts);
            return line.Length > 200 ? line.Substring(0, 200) + "..." : line;
        }

        private static object Read(PropertyInfo property, object owner)
        {
            try
            {
                return property.GetValue(owner);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
