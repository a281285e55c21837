using Prism.Ioc;
using Telvibex.Common.App.Startup;
using Telvibex.PrismServices;
using Telvibex.ProducerProducts.Wpf.Provider;

namespace Telvibex.ProducerProducts.App
{
    public class AppBootstrapper : BaseBootstrapper
    {
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            base.RegisterTypes(containerRegistry);

            // One instance for the whole program, initialised from the licence result.
            PrismServiceManager.Instance.RegisterInstance(new ProducerProductsDemoVersionProvider());
        }
    }
}
