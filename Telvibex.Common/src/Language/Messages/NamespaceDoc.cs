namespace Telvibex.Common.Language.Messages
{
    /// <summary>
    /// Makes the namespace Telvibex.Common.Language.Messages exist for the code that imports it
    /// (Telvibex.ProducerProducts.Wpf UiHelper); it holds no messages yet.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
