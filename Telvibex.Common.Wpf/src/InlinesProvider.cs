/*
 * Turns text with simple tags into WPF inlines: #b#...#b;# for bold, #i#...#i;# for italic,
 * #u#...#u;# for underline, #f10#...#f10;# for a run at font size 10, and #lb##lb;# for a line
 * break. Both CreateInlines overloads pass an adder to CreateTheCollection. That method finds the
 * tags with one regex and emits the text between them as plain Runs. It then asks GetStartTag
 * which tag each match starts with and strips the tags by fixed lengths.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace Telvibex.Common.Wpf;

/// <summary>
/// Unterstützt Shortcodes zur Auszeichnung von wichtigen Informationen in Text-Nachrichten und -Grids
/// Die Auszeichnung verwendet Shortcodes in der Form: #Shortcode#Content#Shortcode;#, z.B.: #b#Bold#b;#
/// </summary>
public abstract class InlinesProvider
{
    #region Methods

    /// <summary>
    /// Create inline chain for a text
    /// </summary>
    /// <param name="text">The text to be displayed</param>
    /// <param name="inlines">Reference to a list of inlines to enable dynamic shortcode support</param>
    public static void CreateInlines(string text, InlineCollection inlines, bool addSpaceAtTheEnd = false)
    {
        CreateTheCollection(text, inline => { inlines.Add(inline); });

        if (addSpaceAtTheEnd)
        {
          
            // This space is appended after all the parsed inlines.
            inlines.Add(new Run(" "));
        }
    }

    /// <summary>
    /// Create inline chain for a text
    /// </summary>
    /// <param name="text">The text to be displayed</param>
    /// <param name="inlines">Reference to a list of inlines to enable dynamic shortcode support</param>
    public static void CreateInlines(string text, ObservableCollection<Inline> inlines)
    {
        CreateTheCollection(text, inline => { inlines.Add(inline); });
    }


    private static void  CreateTheCollection(string formattedText, Action<Inline> onAddIt)
    {
        // These are the characters allowed inside a tag. '#' is not among them, so nested tags
        // never match as a whole: in "#b##i#x#i;##b;#" only the italic part is formatted, and the
        // bold tags stay as plain text.
        const string pattern = "0-9a-zA-ZßäöüÄÖÜ°%¹²³⁴⁵⁶⁷⁸⁹⁻•≥φ≤\\{\\}\\:\\/\\s\\.\\,\\(\\)Ø\\-\\;";
        string all = "#b#" + $"[{pattern}]" + "{1,}#b;#|" +
                     "#i#" + $"[{pattern}]" + "{1,}#i;#|" +
                     "#u#" + $"[{pattern}]" + "{1,}#u;#|" +
                     "#f10#" + $"[{pattern}]" + "{1,}#f10;#|" +
                     "#lb##lb;#";


        // Text that matches no alternative stays plain text. This includes tags with other names
        // or sizes, such as #f12#.
        Regex regex = new Regex($"({all})");
        MatchCollection matches = regex.Matches(formattedText);
        int lastMatchedIndex = 0;

        foreach (Match match in matches)
        {
            // This is the text before the match, and it becomes an empty Run when two tags are
            // adjacent. For "A #b#B#b;# C" the match starts at 2 with length 8, giving "A " here,
            // "B" as bold and " C" after the loop.
            string res = formattedText.Substring(lastMatchedIndex, match.Index - lastMatchedIndex);

            onAddIt?.Invoke(new Run(res));

            var formatTag = GetStartTag(formattedText, match, out double value);

            if (formatTag == ETypeOfFormat.Bold)
            {
                // Strips "#b#" (3 characters) and "#b;#" (4 characters), hence the offset of 3 and
                // the length minus 7.
                var valueWithoutTags = formattedText.Substring(match.Index + 3, match.Length - 7);
                onAddIt?.Invoke(new Bold(new Run(valueWithoutTags)));

            }

            if (formatTag == ETypeOfFormat.Italic)
            {
                var valueWithoutTags = formattedText.Substring(match.Index + 3, match.Length - 7);
                onAddIt?.Invoke(new Italic(new Run(valueWithoutTags)));
            }
            else if (formatTag == ETypeOfFormat.LineBreak)
            {
                onAddIt?.Invoke(new LineBreak());
            }
            else if (formatTag == ETypeOfFormat.Underline)
            {
                var valueWithoutTags = formattedText.Substring(match.Index + 3, match.Length - 7);
                onAddIt?.Invoke(new Underline(new Run(valueWithoutTags)));
            }
            else if (formatTag == ETypeOfFormat.Fontsize)
            {
                // Strips "#f10#" (5 characters) and "#f10;#" (6 characters), hence the offset of 5
                // and the length minus 11.
                var valueWithoutTags = formattedText.Substring(match.Index + 5, match.Length - 11);
                onAddIt?.Invoke(new Run(valueWithoutTags) { FontSize = value });
            }

            lastMatchedIndex = match.Index + match.Length;
        }

        // Adds the rest after the last match, or the whole text when nothing matched.
        onAddIt?.Invoke(new Run(formattedText.Substring(lastMatchedIndex)));

    }



    private enum ETypeOfFormat
    { 
        Undef,
        Bold,
        Fontsize,
        Underline,
        LineBreak,
        Italic,
        
    }

    /// <summary>
    /// Identifies the tag from the text at the start of the match. For #f10#, the two characters
    /// after "#f" give a font size of 10.
    /// </summary>
    private static ETypeOfFormat GetStartTag(string text, Match match, out double value)
    {
        value = 0;
        if (text.Substring(match.Index).StartsWith("#b#"))
        {
            return ETypeOfFormat.Bold;
        }
        if (text.Substring(match.Index).StartsWith("#lb#"))
        {
            return ETypeOfFormat.LineBreak;
        }
        if (text.Substring(match.Index).StartsWith("#i#"))
        {
            return ETypeOfFormat.Italic;
        }
        if (text.Substring(match.Index).StartsWith("#u#"))
        {
            return ETypeOfFormat.Underline;
        }
        if (text.Substring(match.Index).StartsWith("#f10#"))
        {
            value = Convert.ToDouble(text.Substring(match.Index + 2, 2));
            return ETypeOfFormat.Fontsize;
        }

        return ETypeOfFormat.Undef;
    }
    #endregion

   
}
