// Stand-in for Prism.Ioc (Prism is not served on NuGet): the container abstractions the program's
// bootstrappers and service manager use. The Unity-backed implementation is in Prism.Unity.Wpf.
namespace Prism.Ioc
{
    public interface IContainerProvider
    {
    }

    public interface IContainerRegistry
    {
    }

    public interface IContainerExtension<out TContainer> : IContainerProvider, IContainerRegistry
    {
        TContainer Instance { get; }
    }
}
