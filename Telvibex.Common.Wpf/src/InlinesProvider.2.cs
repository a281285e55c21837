/*
 * Turns a string with inline tags into WPF Inline elements. Pairs such as #b#…#b;#, #i#…#i;#,
 * #u#…#u;# and #f10#…#f10;# become Bold, Italic, Underline and 10-point Runs, and #lb##lb;#
 * becomes a LineBreak. Text between tags becomes plain Runs, in order. The parser hands each
 * inline to a callback, so the same parsing fills either an InlineCollection or an
 * ObservableCollection.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace Telvibex.Common.Wpf;

public abstract class InlinesProvider
{
    #region Public Methods ====================================================

    /// <summary>
    /// With addSpaceAtTheEnd, a Run(" ") is appended after all parsed content.
    /// </summary>
    public static void CreateInlines(string text, InlineCollection inlines, bool addSpaceAtTheEnd = false)
    {
        CreateTheCollection(text, inline =>
        {
            inlines.Add(inline);
        });
        if (addSpaceAtTheEnd)
            inlines.Add(new Run(" "));
    }

    public static void CreateInlines(string text, ObservableCollection<Inline> inlines)
    {
        CreateTheCollection(text, inline =>
        {
            inlines.Add(inline);
        });
    }

    private static void CreateTheCollection(string formattedText, Action<Inline> onAddIt)
    {
        // The characters allowed inside a tag. '#' is not among them, so tags cannot nest. Tagged
        // text containing a character outside this set, such as '!' or '?', does not match and is
        // output as plain text, tags included.
        var sonderzeichenStr = "0-9a-zA-ZßäöüÄÖÜ°%¹²³⁴⁵⁶⁷⁸⁹⁻•≥φ≤\\{\\}\\:\\/\\s\\.\\,\\(\\)Ø\\-\\;";
        var pattern = new Regex(@"(#b#[" + sonderzeichenStr + "]{1,}#b;#)|" +
                                "(#i#[" + sonderzeichenStr + "]{1,}#i;#)|" +
                                "(#u#[" + sonderzeichenStr + "]{1,}#u;#)|" +
                                "(#f10#[" + sonderzeichenStr + "]{1,}#f10;#)|" +
                                "(#lb##lb;#)");
        var matches = pattern.Matches(formattedText);

        var last = 0;
        foreach (Match match in matches)
        {
            // Example: in "a #b#x#b;# c" the match starts at 2, so "a " is emitted here. This Run
            // is empty when a tag starts the text or follows another tag directly.
            var normalText = formattedText.Substring(last, match.Index - last);
            onAddIt?.Invoke(new Run(normalText));
            var startTag = GetStartTag(formattedText, match, out var value);

            if (startTag == ETypeOfFormat.Bold)
            {
                // 7 is the 3 characters of "#b#" plus the 4 of "#b;#". In the example,
                // Substring(5, 1) gives "x". Italic and underline use the same offsets.
                var toBolden = formattedText.Substring(match.Index + 3, match.Length - 7);
                onAddIt?.Invoke(new Bold(new Run(toBolden)));
            }

            if (startTag == ETypeOfFormat.Italic)
            {
                var toItalic = formattedText.Substring(match.Index + 3, match.Length - 7);
                onAddIt?.Invoke(new Italic(new Run(toItalic)));
            }
            else if (startTag == ETypeOfFormat.LineBreak)
            {
                onAddIt?.Invoke(new LineBreak());
            }
            else if (startTag == ETypeOfFormat.Underline)
            {
                var toUnderline = formattedText.Substring(match.Index + 3, match.Length - 7);
                onAddIt?.Invoke(new Underline(new Run(toUnderline)));
            }
            else if (startTag == ETypeOfFormat.Fontsize)
            {
                // 11 is the 5 characters of "#f10#" plus the 6 of "#f10;#".
                var toResize = formattedText.Substring(match.Index + 5, match.Length - 11);
                onAddIt?.Invoke(new Run(toResize) { FontSize = value });
            }

            last = match.Index + match.Length;
        }

        // Always emitted, even when empty, for example when the text ends with a tag.
        var rest = formattedText.Substring(last);
        onAddIt?.Invoke(new Run(rest));
    }

    #endregion Public Methods ====================================================

    #region Private Methods ====================================================

    /// <summary>
    /// Works out which tag a match is from the characters at its start.
    /// </summary>
    private static ETypeOfFormat GetStartTag(string text, Match match, out double value)
    {
        value = 0;
        if (text.Substring(match.Index).StartsWith("#b#"))
            return ETypeOfFormat.Bold;

        if (text.Substring(match.Index).StartsWith("#lb#"))
            return ETypeOfFormat.LineBreak;

        if (text.Substring(match.Index).StartsWith("#i#"))
            return ETypeOfFormat.Italic;

        if (text.Substring(match.Index).StartsWith("#u#"))
            return ETypeOfFormat.Underline;

        if (text.Substring(match.Index).StartsWith("#f10#"))
        {
            // Characters 2 and 3 of "#f10#" are "10", so the size is 10; the pattern accepts no
            // other size.
            value = Convert.ToDouble(text.Substring(match.Index + 2, 2));
            return ETypeOfFormat.Fontsize;
        }

        return ETypeOfFormat.Undef;
    }

    #endregion Private Methods ====================================================

    #region Enums ====================================================

    private enum ETypeOfFormat
    {
        Undef,
        Bold,
        Fontsize,
        Underline,
        LineBreak,
        Italic
    }

    #endregion Enums ====================================================
}
