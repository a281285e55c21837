/*
 * Declares one readable and writable AutoRefresh flag for implementers to expose.
 */
namespace Telvibex.Common.Wpf.Interfaces
{
    public interface ILogContentViewModel
    {
        bool AutoRefresh { get; set; }

    }
}
