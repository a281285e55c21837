/*
 * Rebuilds a MenuItem's Header as PrefixText, then the first captured Header, then SuffixText,
 * whenever either attached text changes. Both callbacks route to UpdateHeader, which keeps the
 * starting Header in the private OriginalHeader attached property and always builds from it. Later
 * changes therefore replace the earlier prefix or suffix instead of stacking. These properties are
 * registered on this class and are separate from the like-named ones on ButtonBehavior.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace Telvibex.Common.Wpf.Behaviors
{
    public static class MenuItemBehavior
    {
        /// <summary>
        /// Defaults to empty, and WPF calls the callback only when the value changes, so an initial
        /// empty value does nothing.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SuffixTextProperty =
            System.Windows.DependencyProperty.RegisterAttached("SuffixText", typeof(string), typeof(MenuItemBehavior), new System.Windows.PropertyMetadata(string.Empty, OnSuffixTextChanged));

        public static string GetSuffixText(System.Windows.DependencyObject obj)
        {
            return (string)obj.GetValue(SuffixTextProperty);
        }

        public static void SetSuffixText(System.Windows.DependencyObject obj, string value)
        {
            obj.SetValue(SuffixTextProperty, value);
        }

        private static void OnSuffixTextChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Other targets store the value with no visible effect.
            if (d is MenuItem menuItem)
            {
                UpdateHeader(menuItem);
            }
        }

        
        public static readonly System.Windows.DependencyProperty PrefixTextProperty =
            System.Windows.DependencyProperty.RegisterAttached("PrefixText", typeof(string), typeof(MenuItemBehavior), new System.Windows.PropertyMetadata(string.Empty, OnPrefixTextChanged));

        public static string GetPrefixText(System.Windows.DependencyObject obj)
        {
            return (string)obj.GetValue(PrefixTextProperty);
        }

        public static void SetPrefixText(System.Windows.DependencyObject obj, string value)
        {
            obj.SetValue(PrefixTextProperty, value);
        }

        private static void OnPrefixTextChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is MenuItem menuItem)
            {
                UpdateHeader(menuItem);
            }
        }

        /// <summary>
        /// The null default marks a MenuItem whose Header has not been captured yet.
        /// </summary>
        private static readonly System.Windows.DependencyProperty OriginalHeaderProperty =
            System.Windows.DependencyProperty.RegisterAttached("OriginalHeader", typeof(object), typeof(MenuItemBehavior), new System.Windows.PropertyMetadata(null));

        private static object GetOriginalHeader(System.Windows.DependencyObject obj)
        {
            return obj.GetValue(OriginalHeaderProperty);
        }

        private static void SetOriginalHeader(System.Windows.DependencyObject obj, object value)
        {
            obj.SetValue(OriginalHeaderProperty, value);
        }

        /// <summary>
        /// A null original header is stored as an empty string, so it is captured only once.
        /// Non-string headers are replaced by their ToString result.
        /// </summary>
        private static void UpdateHeader(MenuItem menuItem)
        {
            var originalHeader = GetOriginalHeader(menuItem);
            if (originalHeader == null)
            {
                originalHeader = menuItem.Header ?? string.Empty;
                SetOriginalHeader(menuItem, originalHeader);
            }

            string prefix = GetPrefixText(menuItem);
            string suffix = GetSuffixText(menuItem);
            var content = (originalHeader?.ToString()) ?? string.Empty;

            // A null prefix or suffix concatenates as empty. Example: Header "Export" with
            // SuffixText " (Ctrl+E)" gives "Export (Ctrl+E)", and changing it to " (F5)" gives
            // "Export (F5)". A Header assigned directly after the capture is overwritten at the
            // next rebuild.
            menuItem.Header = prefix + content + suffix;
        }
    }
}
