/*
 * Stores one static string, null until set, that any caller can read or replace.
 */
namespace Telvibex.Common.App.Interaction
{
    public static class KeysHelper
    {
        public static string WpfToolKitKey { get; set; }
    }
}
