/*
 * Declares one Close method that takes a nullable bool dialog result.
 */
namespace Telvibex.Common.Wpf.Interfaces
{
    public interface IWinHandling
    {
        void Close(bool? dialogResult);
    }
}
