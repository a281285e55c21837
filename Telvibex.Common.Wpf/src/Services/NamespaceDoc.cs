namespace Telvibex.Common.Wpf.Services
{
    /// <summary>
    /// Makes the namespace Telvibex.Common.Wpf.Services exist for the code that imports it; it holds
    /// no services yet.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
