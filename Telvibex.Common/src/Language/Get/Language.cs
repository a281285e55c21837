using System.Globalization;

namespace Telvibex.Common.Language.Get
{
    /// <summary>
    /// The program's current UI language (set by the start-up through the thread's UI culture).
    /// </summary>
    public static class Language
    {
        public static string IetfLanguageTag => CultureInfo.CurrentUICulture.IetfLanguageTag;
    }
}
