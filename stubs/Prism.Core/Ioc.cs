// Stand-in for Prism.Ioc (Prism is not served on NuGet): the container abstractions the program's
// bootstrappers and service manager use. The Unity-backed implementation is in Prism.Unity.Wpf.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }

    public interface IContainerExtension<out TContainer> : IContainerExtension
    {
        TContainer Instance { get; }
    }
}
