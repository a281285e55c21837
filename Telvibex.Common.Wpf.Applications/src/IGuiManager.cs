/*
 * Contract that exposes one read-write CurrentLanguage string; implementers decide which values it
 * accepts.
 */
namespace Telvibex.Common.Wpf.Applications
{
    public interface IGuiManager
    {
        string CurrentLanguage { get; set; }
    }
}
