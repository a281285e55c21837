/*
 * Declares one parameterless OpenBrowser method with no result for implementers.
 */
namespace Telvibex.Common.Wpf.Interfaces
{
    public interface IInternetBrowsing
    {

        void OpenBrowser();
    }
}
