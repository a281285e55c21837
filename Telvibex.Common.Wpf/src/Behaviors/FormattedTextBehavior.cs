/*
 * Attached properties that turn strings into a TextBlock's Inlines by passing them, together with
 * the target collection, to InlinesProvider.CreateInlines. FormattedText and FirstInlineText
 * render a string and, the first time for each TextBlock, record it in a weak table. PastText and
 * StringFormat0 then re-render from that recorded text, either appending to it or filling its {0}
 * placeholder, so one of the first two must be set on a TextBlock before the other two have a
 * base. FormattedToolTip puts rendered text into a Run's tooltip, and UnFormattedText reduces a
 * #...#text#...;# pattern in a Run to its middle text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Telvibex.Common.Wpf.Behaviors
{
    public class FormattedTextBehavior
    {
        /// <summary>
        /// Only Run targets react to this property, although the accessors accept any Inline.
        /// </summary>
        public static readonly DependencyProperty UnFormattedTextProperty =
            DependencyProperty.RegisterAttached(
                "UnFormattedText",
                typeof(string),
                typeof(FormattedTextBehavior),
                new PropertyMetadata(null, UnFormatedTextChanged));

        /// <summary>
        /// Keyed by TextBlock reference. Entries are only ever added, never replaced, so the first
        /// text stored for a block stays its original text for as long as the block lives; the
        /// table holds the blocks weakly, so closed views are collected.
        /// </summary>
        private static readonly ConditionalWeakTable<TextBlock, string> _originalTextes =
            new ConditionalWeakTable<TextBlock, string>();

        public static readonly DependencyProperty FormattedTextProperty =
            DependencyProperty.RegisterAttached(
                "FormattedText",
                typeof(string),
                typeof(FormattedTextBehavior),
                new UIPropertyMetadata(string.Empty, FormattedTextChanged));

        public static readonly DependencyProperty FormattedToolTipProperty =
            DependencyProperty.RegisterAttached(
                "FormattedToolTip",
                typeof(string),
                typeof(FormattedTextBehavior),
                new UIPropertyMetadata(string.Empty, FormattedToolTipChanged));

        public static readonly DependencyProperty FirstInlineTextProperty =
            DependencyProperty.RegisterAttached(
                "FirstInlineText",
                typeof(string),
                typeof(FormattedTextBehavior),
                new UIPropertyMetadata(string.Empty, FirstInlineTextChanged));

        public static readonly DependencyProperty StringFormat0Property =
            DependencyProperty.RegisterAttached(
                "StringFormat0",
                typeof(string),
                typeof(FormattedTextBehavior),
                new UIPropertyMetadata(string.Empty, StringFormat0Changed));

        public static readonly DependencyProperty PastTextProperty =
            DependencyProperty.RegisterAttached(
                "PastText",
                typeof(string),
                typeof(FormattedTextBehavior),
                new UIPropertyMetadata(string.Empty, PastTextChanged));

        /// <summary>
        /// Renders on a throwaway TextBlock and returns a list snapshot of its Inlines, so callers
        /// get the inlines without touching any visible block.
        /// </summary>
        public static List<Inline> CreateInlines(string formatedString)
        {
            var textBlock = new TextBlock();
            InlinesProvider.CreateInlines(formatedString, textBlock.Inlines);
            return textBlock.Inlines.ToList();
        }

        public static string GetFirstInlineText(DependencyObject obj)
        {
            return (string) obj.GetValue(FirstInlineTextProperty);
        }

        public static string GetFormattedText(DependencyObject obj)
        {
            return (string) obj.GetValue(FormattedTextProperty);
        }

        public static string GetFormattedToolTip(DependencyObject obj)
        {
            return (string) obj.GetValue(FormattedToolTipProperty);
        }

        public static string GetStringFormat0(DependencyObject obj)
        {
            return (string) obj.GetValue(StringFormat0Property);
        }

        public static string GetUnFormattedText(Inline element)
        {
            return (string) element.GetValue(UnFormattedTextProperty);
        }

        public static void SetFirstInlineText(DependencyObject obj, string value)
        {
            obj.SetValue(FirstInlineTextProperty, value);
        }

        public static void SetFormattedText(DependencyObject obj, string value)
        {
            obj.SetValue(FormattedTextProperty, value);
        }

        public static void SetFormattedToolTip(DependencyObject obj, string value)
        {
            obj.SetValue(FormattedToolTipProperty, value);
        }

        public static void SetPastText(DependencyObject obj, string value)
        {
            obj.SetValue(PastTextProperty, value);
        }

        public static void SetStringFormat0(DependencyObject obj, string value)
        {
            obj.SetValue(StringFormat0Property, value);
        }

        public static void SetUnFormattedText(Inline element, string value)
        {
            element.SetValue(UnFormattedTextProperty, value);
        }

        
        /// <summary>
        /// TryAdd returns false instead of throwing when the block already has an entry.
        /// </summary>
        private static void AddNewOriginalTextIfNotExist(TextBlock textBlock, string text)
        {
            _originalTextes.TryAdd(textBlock, text);
        }

        private static void FirstInlineTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                var formatedString = (e.NewValue as string);

                // Unlike FormattedTextChanged, the collection is not cleared first, and a null or
                // blank value is still recorded and rendered; the trailing true is passed to
                // InlinesProvider as is.
                AddNewOriginalTextIfNotExist(textBlock, formatedString);
                InlinesProvider.CreateInlines(formatedString, textBlock.Inlines, true);
            }
        }

        private static void FormattedToolTipChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (sender is Run run)
                {
                    var formator = e.NewValue as string;
                    // A new ToolTip and TextBlock are built on every change and replace the Run's
                    // previous tooltip; wrapping is capped at 400 device-independent pixels. An
                    // empty or null value is not filtered out before rendering.
                    var toolTip = new ToolTip();


                    toolTip.Content = new TextBlock()
                    {
                        MaxWidth = 400,
                        TextWrapping = TextWrapping.Wrap
                    };

                    InlinesProvider.CreateInlines(formator, ((TextBlock) toolTip.Content).Inlines);

                    run.ToolTip = toolTip;
                }
            }
            catch (System.Exception e0)
            {
            }
        }

        private static void FormattedTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (sender is TextBlock textBlock)
                {
                    // Clearing happens before the blank check, so a null or whitespace value
                    // empties the block without recording anything.
                    textBlock.Inlines.Clear();
                    var formatedString = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(formatedString))
                    {
                        return;
                    }

                    // Only the first non-blank value is recorded. Later FormattedText changes
                    // re-render the block, but PastText and StringFormat0 keep working from that
                    // first text.
                    AddNewOriginalTextIfNotExist(textBlock, formatedString);
                    InlinesProvider.CreateInlines(formatedString, textBlock.Inlines);
                }
                else if (sender is Run run)
                {
                    var formatedString = (e.NewValue as string);

                    // The Run branch renders into its parent TextBlock's Inlines, not into the Run
                    // itself, and does not clear them first; a Run that is not directly inside a
                    // TextBlock is ignored.
                    if (!(run.Parent is TextBlock parentText))
                    {
                        return;
                    }

                    InlinesProvider.CreateInlines(formatedString, parentText.Inlines);
                }
            }
            catch (System.Exception e0)
            {
            }
        }

        /// <summary>
        /// Returns null when neither FormattedText nor FirstInlineText has recorded anything for
        /// the block.
        /// </summary>
        private static string GetOriginalText(TextBlock textBlock)
        {
            return _originalTextes.TryGetValue(textBlock, out var text) ? text : null;
        }

        private static void PastTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                textBlock.Inlines.Clear();

                // Appends the new value to the recorded text; concatenation turns an absent record
                // or a null value into empty. Example: recorded "Total: " with PastText "12"
                // renders "Total: 12", and a later "15" renders "Total: 15", not "Total: 1215".
                InlinesProvider.CreateInlines(GetOriginalText(textBlock) + e.NewValue?.ToString(),
                    textBlock.Inlines);
            }
        }

        /// <summary>
        /// Returns the text unchanged when it is null or empty, lacks the placeholder, or the
        /// replacement is null, so a null value leaves a literal {0} in place. Every occurrence of
        /// the placeholder is replaced.
        /// </summary>
        private static string ReplaceFormatPlaceholder(string text,
            string placeholder, string replace)
        {
            if (string.IsNullOrEmpty(text) ||
                !text.Contains(placeholder) || replace == null)
            {
                return text;
            }

            text = text.Replace(placeholder, replace);
            return text;
        }

        private static void StringFormat0Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                textBlock.Inlines.Clear();

                // Always starts from the recorded text, not the current inlines, so each new value
                // replaces the previous one. Example: recorded "Found {0} items" with "3" renders
                // "Found 3 items", then "5" renders "Found 5 items". When nothing is recorded,
                // null is passed on.
                InlinesProvider.CreateInlines(
                    ReplaceFormatPlaceholder(GetOriginalText(textBlock), "{0}", e.NewValue as string),
                    textBlock.Inlines);
            }
        }

        private static void UnFormatedTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
              
                if (sender is Run run)
                {
                    // Group 3 is the text between the opening #...# marker and the closing #...;#
                    // marker. Each match is replaced by it, and text outside the matches is kept.
                    // Example: "Hi #1#there#2;#!" becomes "Hi there!".
                    string regx = "(#(.*)#)(.*)(#(.*);#)";

                    // A null new value is treated as empty, so the Run is cleared.
                    string newString = Regex.Replace(e.NewValue?.ToString() ?? string.Empty,
                        regx,
                        (match) => match.Groups[3].Value);
                    run.Text = newString;
                }
            }
            catch (System.Exception e0)
            {
            }
        }
    }
}
