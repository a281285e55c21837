// Stand-in for Prism.Unity's bootstrapper (Prism is not served on NuGet). Run() creates the served
// Unity container, lets the subclass register its types and create its shell.
using System.Windows;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerExtension<IUnityContainer>
    {
        public UnityContainerExtension(IUnityContainer container) => Instance = container;

        public IUnityContainer Instance { get; }
    }

    public abstract class PrismBootstrapper
    {
        protected IContainerProvider Container { get; private set; }

        public void Run()
        {
            var extension = new UnityContainerExtension(new UnityContainer());
            Container = extension;
            RegisterTypes(extension);
            CreateShell();
        }

        protected abstract DependencyObject CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
