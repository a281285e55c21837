/*
 * Attached string properties that copy a value onto a control's visible text after adjusting its
 * ending: WDP ensures a trailing colon, WODP removes trailing colons, WPPP ensures a trailing
 * "...", WOPPP removes trailing dots, and WOUnit drops a final bracketed part through TrimUnit.
 * Each callback picks its target by type (TextBlock or Run Text, Button Content, MenuItem or
 * HeaderedContentControl Header, Window Title), and the set of supported types differs per
 * property. Null or whitespace values are ignored and the previous text stays. Any exception is
 * swallowed, and because the assignment is the last step, a failure leaves the target unchanged.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Telvibex.Common.Wpf.Behaviors
{
    public class LanguageTextBehavior
    {
        /// <summary>
        /// Targets: TextBlock, Window, Button and HeaderedContentControl; on other types the value
        /// is stored with no visible effect.
        /// </summary>
        public static readonly DependencyProperty WOPPPProperty =
            DependencyProperty.RegisterAttached(
                "WOPPP",
                typeof(string),
                typeof(LanguageTextBehavior),
                new UIPropertyMetadata(string.Empty, WOPPPTextChanged));

        /// <summary>
        /// Targets: TextBlock, HeaderedContentControl, MenuItem and Button; on other types the
        /// value is stored with no visible effect.
        /// </summary>
        public static readonly DependencyProperty WPPPProperty =
            DependencyProperty.RegisterAttached(
                "WPPP",
                typeof(string),
                typeof(LanguageTextBehavior),
                new UIPropertyMetadata(string.Empty, WPPPTextChanged));

        /// <summary>
        /// Targets: TextBlock, HeaderedContentControl, MenuItem and Button; on other types the
        /// value is stored with no visible effect.
        /// </summary>
        public static readonly DependencyProperty WDPProperty =
            DependencyProperty.RegisterAttached(
                "WDP",
                typeof(string),
                typeof(LanguageTextBehavior),
                new UIPropertyMetadata(string.Empty, WDPTextChanged));

        /// <summary>
        /// Targets: TextBlock, Button and Run; on other types the value is stored with no visible
        /// effect.
        /// </summary>
        public static readonly DependencyProperty WODPProperty =
            DependencyProperty.RegisterAttached(
                "WODP",
                typeof(string),
                typeof(LanguageTextBehavior),
                new UIPropertyMetadata(string.Empty, WODPTextChanged));

        /// <summary>
        /// Targets: TextBlock, Button and Run; on other types the value is stored with no visible
        /// effect.
        /// </summary>
        public static readonly DependencyProperty WOUnitProperty =
            DependencyProperty.RegisterAttached(
                "WOUnit",
                typeof(string),
                typeof(LanguageTextBehavior),
                new UIPropertyMetadata(string.Empty, WOUnitTextChanged));

        public static string GetWDP(DependencyObject obj)
        {
            return (string) obj.GetValue(WDPProperty);
        }

        public static string GetWODP(DependencyObject obj)
        {
            return (string) obj.GetValue(WODPProperty);
        }

        public static string GetWOPPP(DependencyObject obj)
        {
            return (string) obj.GetValue(WOPPPProperty);
        }

        public static string GetWOUnit(DependencyObject obj)
        {
            return (string) obj.GetValue(WOUnitProperty);
        }

        public static string GetWPPP(DependencyObject obj)
        {
            return (string) obj.GetValue(WPPPProperty);
        }

        public static void SetWDP(DependencyObject obj, string value)
        {
            obj.SetValue(WDPProperty, value);
        }

        public static void SetWODP(DependencyObject obj, string value)
        {
            obj.SetValue(WODPProperty, value);
        }

        public static void SetWOPPP(DependencyObject obj, string value)
        {
            obj.SetValue(WOPPPProperty, value);
        }

        public static void SetWOUnit(DependencyObject obj, string value)
        {
            obj.SetValue(WOUnitProperty, value);
        }

        public static void SetWPPP(DependencyObject obj, string value)
        {
            obj.SetValue(WPPPProperty, value);
        }
        
        /// <summary>
        /// Returns the text before the last bracketed part with trailing whitespace trimmed, or the
        /// text unchanged when there is no such part.
        /// </summary>
        private static string TrimUnit(string text)
        {
            try
            {
                // The first alternative needs at least one character before "[" and inside the
                // brackets, and it captures group 1 greedily, so only the last [...] counts and
                // anything after its "]" is dropped. The second alternative matches any other
                // non-empty text and leaves group 1 unset. Example: "Width [px] max" gives
                // "Width", "a [b] [c]" gives "a [b]", and "[mm]" has nothing before the bracket,
                // so it comes back as is.
                Regex regexObj = new Regex(@"(.{1,})\[(.{1,})\]()|(.{1,})");
                // An empty string fails both alternatives, since each needs at least one
                // character, and is returned unchanged.
                if (regexObj.IsMatch(text))
                {
                    var unitGroup = regexObj.Match(text).Groups[1];
                    // Group 1 is unset when the second alternative matched, which is how text
                    // without brackets is told apart.
                    return unitGroup.Success ? unitGroup.Value.TrimEnd() : text;
                }
                else
                {
                 
                    return text;
                }
            }
            catch (Exception e)
            {
                // Any failure while matching falls back to the input text.
                return text;
            }
        }
        
        private static void WDPTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (d is TextBlock textBlock)
                {
                    // The as cast yields null for a non-string value, which the blank check then
                    // ignores.
                    string dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }


                    // A value that already ends with a colon is shown as it is.
                    if (dataId.EndsWith(":"))
                    {
                        textBlock.Text = dataId;
                        return;
                    }

                    // Example: "Name" becomes "Name:"; a value such as "Name:" has already
                    // returned above, so the colon is never doubled.
                    textBlock.Text = $"{dataId}:";
                }
                else if (d is HeaderedContentControl headerControl)
                {
                    string dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    if (dataId.EndsWith(":"))
                    {
                        headerControl.Header = dataId;
                        return;
                    }

                    headerControl.Header = $"{dataId}:";
                }
                else if (d is MenuItem menuItem)
                {
                    string dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    if (dataId.EndsWith(":"))
                    {
                        menuItem.Header = dataId;
                        return;
                    }

                    menuItem.Header = $"{dataId}:";
                }
                else if (d is Button button)
                {
                    string dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    if (dataId.EndsWith(":"))
                    {
                        button.Content = dataId;
                        return;
                    }

                    button.Content = $"{dataId}:";
                }
            }
            catch (System.Exception e1)
            {
            }
        }

        private static void WODPTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (d is TextBlock textBlock)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    // TrimEnd removes every trailing colon, so "Name::" becomes "Name"; colons
                    // elsewhere in the text stay.
                    textBlock.Text = dataId.TrimEnd(':');
                }
                else if (d is Button button)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    button.Content = dataId.TrimEnd(':');
                }
                else if (d is Run run)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    run.Text = dataId.TrimEnd(':');
                }
            }
            catch (System.Exception e1)
            {
            }
        }

        private static void WOPPPTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (d is TextBlock textBlock)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    // TrimEnd removes every trailing dot, so "Open..." and "Open." both become
                    // "Open".
                    textBlock.Text = dataId.TrimEnd('.');
                }
                else if (d is Window window)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    window.Title = dataId.TrimEnd('.');
                }
                else if (d is Button button)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    button.Content = dataId.TrimEnd('.');
                }
                else if (d is HeaderedContentControl headerControl)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    headerControl.Header = dataId.TrimEnd('.');
                }
            }
            catch (System.Exception e1)
            {
            }
        }

        private static void WOUnitTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // These checks are separate ifs rather than else-ifs, but the three types are
                // unrelated, so at most one branch runs; a blank value returns from the whole
                // method.
                if (d is TextBlock textBlock)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    // Example: "Length [mm]" shows "Length"; text without brackets is shown
                    // unchanged.
                    textBlock.Text = TrimUnit(dataId);
                }

                if (d is Button button)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    button.Content = TrimUnit(dataId);
                }


                if (d is Run run)
                {
                    var dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }


                    run.Text = TrimUnit(dataId);
                }
            }
            catch (System.Exception e1)
            {
            }
        }

        /// <summary>
        /// A value already ending in "..." is shown as it is. A value ending in one or two dots
        /// gets three more added.
        /// </summary>
        private static void WPPPTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (d is TextBlock textBlock)
                {
                    string dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }


                    // Example: "Save" becomes "Save...", and "Save..." is kept; an ending of four
                    // or more dots also counts as already ending in "...".
                    if (dataId.EndsWith("..."))
                    {
                        textBlock.Text = dataId;
                        return;
                    }

                    textBlock.Text = $"{dataId}...";
                }
                else if (d is HeaderedContentControl headerControl)
                {
                    string dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    if (dataId.EndsWith("..."))
                    {
                        headerControl.Header = dataId;
                        return;
                    }

                    headerControl.Header = $"{dataId}...";
                }
                else if (d is MenuItem menuItem)
                {
                    string dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    if (dataId.EndsWith("..."))
                    {
                        menuItem.Header = dataId;
                        return;
                    }

                    menuItem.Header = $"{dataId}...";
                }
                else if (d is Button button)
                {
                    string dataId = (e.NewValue as string);
                    if (string.IsNullOrWhiteSpace(dataId))
                    {
                        return;
                    }

                    if (dataId.EndsWith("..."))
                    {
                        button.Content = dataId;
                        return;
                    }

                    button.Content = $"{dataId}...";
                }
            }
            catch (System.Exception e1)
            {
            }
        }
    }
}
