/*
 * Starts the WPF application. It runs the bootstrapper so the services exist, lets BaseApp start,
 * sends both kinds of unhandled exception to the logging service, then hands control to
 * Program.Start.
 */
using System;
using System.Windows;
using Telvibex.Common.App.Startup;
using Telvibex.LoggingService;
using Telvibex.PrismServices;

namespace Telvibex.ProducerProducts.App
{
    public class App : BaseApp
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The services must be registered before BaseApp resolves them.
            new AppBootstrapper().Run();
            base.OnStartup(e);

            var loggingService = PrismServiceManager.Instance.Resolve<ILoggingService>();
            DispatcherUnhandledException += (sender, args) => AppStartUp.LogTheUnhandledException(loggingService, args);
            AppDomain.CurrentDomain.UnhandledException += (sender, args) => AppStartUp.CurrentDomainUnhandledException(loggingService, args);

            // Program.Start runs after both handlers are attached, so exceptions during the rest
            // of start-up are logged.
            Program.Start();
        }
    }
}
