/*
 * Looks up a resource by its key and returns it typed as T.
 */
namespace Telvibex.Interfaces
{
    public interface IResourceProvider
    {
        T GetResource<T>(string key);
    }
}
