/*
 * Pairs one string with an array of strings in two settable properties.
 */
namespace Telvibex.Common.Wpf.Tuples
{
    public class StringStringArray
    {
        public string String { get; set; }
        public string[] StringArray { get; set; }
    }
}
