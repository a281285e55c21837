namespace Telvibex.Common.MyExceptions.PolymerExceptions
{
    /// <summary>
    /// Makes the namespace Telvibex.Common.MyExceptions.PolymerExceptions exist for the code that
    /// imports it (Telvibex.ProducerProducts.Wpf EigenschaftsWerteVerteilungViewModel); it holds no exceptions yet.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
