/*
 * Prism bootstrapper base that registers the shared services while the container is set up. The
 * service manager is first bound to the Unity container, then one event aggregator and the logging
 * singleton are registered through it as instances.
 */
using Prism.Events;
using Prism.Ioc;
using Telvibex.LoggingService;
using Telvibex.PrismServices;

namespace Telvibex.Common.Wpf.Applications
{
    using System.Windows;
    using Prism.Unity;

    public abstract class BaseBootstrapper : PrismBootstrapper
    {
        #region Public methods

        protected override DependencyObject CreateShell()
        {
            // Returning null means this class creates no main window itself.
            return null;
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            PrismServiceManager.Instance.InitializeServiceLocator(Container);

            // your other registrations go here
            IEventAggregator eventAggregator = new EventAggregator();
            PrismServiceManager.Instance.RegisterInstance(eventAggregator);

            // LoggingService, Singleton
            ILoggingService loggingService = LoggingService.LoggingService.Instance;
            PrismServiceManager.Instance.RegisterInstance(loggingService);
        }

        #endregion Public methods
    }
}
