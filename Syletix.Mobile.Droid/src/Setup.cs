using Android.Views;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Syletix.Mobile.Core;
using Syletix.Mobile.Core.Infraestructure.Services.Interfaces;
using Syletix.Mobile.Droid.Bindings;
using Syletix.Mobile.Droid.Services;
using Syletix.Mobile.Droid.Services.Notification;
using Syletix.Mobile.Droid.Support;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Plugin.Visibility;
using Shiny.Notifications;

namespace Syletix.Mobile.Droid
{
    /// <summary>
    /// Registers the platform's services before the core's App registers its own, and the
    /// bindings and converters the layouts name. SplitListToString and SelectedToColorDrawable
    /// are found by name in this assembly.
    /// </summary>
    public class Setup : MvxAndroidSetup<App>
    {
        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            base.InitializeFirstChance(iocProvider);
            iocProvider.LazyConstructAndRegisterSingleton<INotificationManager, NotificationManager>();
            iocProvider.LazyConstructAndRegisterSingleton<IFileManagerService, FileManagerService>();
            iocProvider.LazyConstructAndRegisterSingleton<INotificationService, NotificationService>();
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            base.FillTargetFactories(registry);
            // "Text" on a RoundedLetterView sets the letter it draws (item templates).
            registry.RegisterPropertyInfoBindingFactory(typeof(RoundedLetterViewTextTargetBinding), typeof(RoundedLetterView), nameof(RoundedLetterView.Text));
            // "Touch" runs a command on every touch event of a view.
            registry.RegisterCustomBindingFactory<View>("Touch", view => new MvxButtonTouchBinding(view));
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            base.FillValueConverters(registry);
            // WithConversion("Visibility") turns a flag into the view's visibility.
            registry.AddOrOverwrite("Visibility", new MvxVisibilityValueConverter());
        }

        // The core logs through its own logger; MvvmCross and the view models that take a logger
        // factory get one that writes nowhere.
        protected override ILoggerProvider CreateLogProvider() => NullLoggerProvider.Instance;

        protected override ILoggerFactory CreateLogFactory() => NullLoggerFactory.Instance;
    }
}
