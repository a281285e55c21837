// Stand-in for Prism.Unity's bootstrapper (Prism is not served on NuGet). Run() creates the served
// Unity container, lets the subclass register its types and create its shell.
using System;
using System.Windows;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerExtension<IUnityContainer>
    {
        public UnityContainerExtension(IUnityContainer container) => Instance = container;

        public IUnityContainer Instance { get; }

        public object Resolve(Type type) => Instance.Resolve(type);

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            Instance.RegisterInstance(type, instance);
            return this;
        }
    }

    public abstract class PrismBootstrapper
    {
        protected IContainerProvider Container { get; private set; }

        protected DependencyObject Shell { get; private set; }

        public void Run()
        {
            var extension = new UnityContainerExtension(new UnityContainer());
            Container = extension;
            extension.RegisterInstance(typeof(IContainerProvider), extension);
            RegisterTypes(extension);
            Shell = CreateShell();
        }

        protected abstract DependencyObject CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
