using Prism.Ioc;
using Unity;

namespace Telvibex.PrismServices
{
    /// <summary>
    /// The program's service locator. It holds a Unity container of its own until the bootstrapper
    /// binds it to the Prism container (<see cref="UnityExtensions.InitializeServiceLocator"/>);
    /// registrations and resolves then go to that container.
    /// </summary>
    public class PrismServiceManager
    {
        private static readonly PrismServiceManager _instance = new PrismServiceManager();

        private PrismServiceManager()
        {
        }

        public static PrismServiceManager Instance => _instance;

        internal IUnityContainer Container { get; set; } = new UnityContainer();

        public T Resolve<T>() => Container.Resolve<T>();

        public void RegisterInstance<T>(T instance) => Container.RegisterInstance(instance);
    }

    public static class UnityExtensions
    {
        public static void InitializeServiceLocator(this PrismServiceManager manager, IContainerProvider containerProvider)
        {
            if (containerProvider is IContainerExtension<IUnityContainer> unity)
                manager.Container = unity.Instance;
        }
    }
}
