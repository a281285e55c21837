/*
 * A TextBlock whose inlines are filled from a bindable collection. Only assigning a new collection
 * instance refills them; changes inside the current collection are not tracked.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Ein <see cref="TextBlock"/>, dessen Inlines per Binding gesetzt werden können.
    /// </summary>
    public class InlinesBindableTextBlock : TextBlock
    {
        public static readonly DependencyProperty InlineListProperty = DependencyProperty.Register(
            nameof(InlineList), typeof(ObservableCollection<Inline>), typeof(InlinesBindableTextBlock),
            new UIPropertyMetadata(null, OnPropertyChanged));

        public ObservableCollection<Inline> InlineList
        {
            get => (ObservableCollection<Inline>)GetValue(InlineListProperty);
            set => SetValue(InlineListProperty, value);
        }

        private static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (!(sender is InlinesBindableTextBlock textBlock)) return;

                var inlines = e.NewValue as ObservableCollection<Inline>;
                // Cleared before the null check, so a null collection empties the text.
                textBlock.Inlines.Clear();
                if (inlines != null)
                {
                    // Any exception while moving the inlines over is swallowed, leaving the text
                    // as far as it got.
                    textBlock.Inlines.AddRange(inlines);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
