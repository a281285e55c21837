/*
 * Rebuilds a Button's Content as PrefixText, then the Content captured the first time either text
 * changed, then SuffixText, whenever one of the two attached texts changes. Both change callbacks
 * feed into UpdateContent. It records the starting Content once in the private OriginalContent
 * attached property and builds every later result from that record, not from the current Content,
 * so repeated changes replace the old prefix or suffix instead of stacking them.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace Telvibex.Common.Wpf.Behaviors
{
    public static class ButtonBehavior
    {
        
        /// <summary>
        /// Defaults to an empty string, and WPF runs the change callback only when the value
        /// actually differs, so setting an empty string on a fresh Button leaves its Content alone.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SuffixTextProperty =
            System.Windows.DependencyProperty.RegisterAttached("SuffixText", typeof(string), typeof(ButtonBehavior), new System.Windows.PropertyMetadata(string.Empty, OnSuffixTextChanged));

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
            // Targets other than Button keep the value but are not changed.
            if (d is Button button)
            {
                UpdateContent(button);
            }
        }
        
        
        public static readonly System.Windows.DependencyProperty PrefixTextProperty =
            System.Windows.DependencyProperty.RegisterAttached("PrefixText", typeof(string), typeof(ButtonBehavior), new System.Windows.PropertyMetadata(string.Empty, OnPrefixTextChanged));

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
            if (d is Button button)
            {
                UpdateContent(button);
            }
        }
       
        /// <summary>
        /// Private per-Button store of the captured Content, readable only through this class; its
        /// null default is the "not yet captured" signal that UpdateContent tests.
        /// </summary>
        private static readonly System.Windows.DependencyProperty OriginalContentProperty =
            System.Windows.DependencyProperty.RegisterAttached("OriginalContent", typeof(object), typeof(ButtonBehavior), new System.Windows.PropertyMetadata(null));

        private static object GetOriginalContent(System.Windows.DependencyObject obj)
        {
            return obj.GetValue(OriginalContentProperty);
        }

        private static void SetOriginalContent(System.Windows.DependencyObject obj, object value)
        {
            obj.SetValue(OriginalContentProperty, value);
        }

        /// <summary>
        /// The original content is captured only once. If the content was null at that point, it is
        /// captured as an empty string, so later calls do not pick up the prefix and suffix already
        /// applied. Non-string content is flattened through ToString.
        /// </summary>
        private static void UpdateContent(Button button)
        {
            var originalContent = GetOriginalContent(button);
            if (originalContent == null)
            {
                originalContent = button.Content ?? string.Empty;
                SetOriginalContent(button, originalContent);
            }

            string prefix = GetPrefixText(button);
            string suffix = GetSuffixText(button);
            var content =  (originalContent?.ToString()) ?? string.Empty;

            // String concatenation treats a null prefix or suffix as empty. Example: Content
            // "Save" with PrefixText "* " gives "* Save"; setting SuffixText "!" afterwards gives
            // "* Save!", not "* * Save!", because both start from the captured "Save". A Content
            // assigned directly after the capture is replaced at the next rebuild.
            button.Content = prefix + content + suffix;
        }
    }
}
