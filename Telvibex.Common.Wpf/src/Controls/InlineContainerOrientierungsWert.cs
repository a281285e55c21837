/*
 * An inline element that shows a reference value as "~" plus the formatted value, which a
 * double-click or an optional arrow button copies into TakeoverValue. The constructor builds a
 * StackPanel holding a TextBlock with two Runs: index 0 holds the prefix and index 1 the value, an
 * order that GetInlineElements relies on. OnTextChanged fills these Runs from Text, using
 * StringFormat for int and double. Taking over parses the displayed text back into the type of
 * Text. ShowButton inserts the button at panel index 0, which is why GetTextBlock then looks at
 * index 1.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Ein <see cref="Inline"/> welches genutzt werden kann, um
    /// Werte zur Berechnung zu übernehmen.
    /// </summary>
    public class InlineContainerOrientierungsWert : InlineUIContainer
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(object), typeof(InlineContainerOrientierungsWert), new PropertyMetadata(default(object),OnTextChanged));

        public static readonly DependencyProperty TakeoverValueProperty = DependencyProperty.Register(
            nameof(TakeoverValue), typeof(object), typeof(InlineContainerOrientierungsWert), new PropertyMetadata(default(object)));
        private bool _showButton;
        private string _stringFormat;
     
        public InlineContainerOrientierungsWert()
        {
            #region Controls
            var stackPanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal,
                VerticalAlignment = VerticalAlignment.Center
            };

            var textBlock = new TextBlock()
            {
                VerticalAlignment = VerticalAlignment.Center
            };
            #endregion

            stackPanel.Children.Add(textBlock);

            #region Text Values für TextBlock erstellen
            // The prefix Run stays empty until a non-null Text is set.
            textBlock.Inlines.Add(new Run()); // Runde klammern Fest
            // Text still has its default here, so the value Run starts out empty.
            textBlock.Inlines.Add(new Run(Text?.ToString())); // Wert
            #endregion

            #region TextBlock EventHandler zuweisen
            textBlock.MouseLeftButtonDown += (sender, args) =>
            {
                try
                {
                    // Only a double-click takes the value over; any parse error is swallowed.
                    if (args.ClickCount == 2)
                    {
                        TakeoverTheValueFromTextBlock(textBlock);
                    }
                }
                catch (Exception)
                {
                    // ignored 
                }
            };
            #endregion

            Child = stackPanel;
        }

    
        public bool ShowButton
        {
            get => _showButton;

            set
            {
                _showButton = value;
                // When true, a new arrow button is placed before the TextBlock at index 0.
                if (_showButton)
                {
                    var button = new Button()
                    {
                        Content = "←",
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(0, 3, 3, 3)
                    };

                    #region Button EventHandler zuweisen
                    button.Click += (sender, args) =>
                    {
                        // Zugriff auf TextBlock
                        var textBlock = GetTextBlock();
                        TakeoverTheValueFromTextBlock(textBlock);
                    };
                    #endregion

                    (Child as StackPanel)?.Children.Insert(0, button);
                }
            }
        }

        /// <summary>
        /// Read only inside OnTextChanged, so a format has to be in place before Text is set to
        /// affect the display.
        /// </summary>
        public string StringFormat
        {
            get => _stringFormat;
            set => _stringFormat = value;
        }

        public object TakeoverValue
        {
            get => GetValue(TakeoverValueProperty);
            set => SetValue(TakeoverValueProperty, value);
        }

        public object Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private static void GetInlineElements(TextBlock textBlock, out Run roundInlineElement, out Run textInlineElement)
        {
            roundInlineElement = (Run)textBlock.Inlines.ElementAt(0); // Element 0 ist fix rund klammer;
            textInlineElement = (Run)textBlock.Inlines.ElementAt(1); // Element 1 ist der Wert
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inlineContainer = d as InlineContainerOrientierungsWert;

            var textBlock = inlineContainer?.GetTextBlock();
            if (textBlock != null)
            {
                GetInlineElements(textBlock, out var roundInlineElement, out var textInlineElement);

                // A null Text clears both Runs, hiding the "~" as well.
                if (e.NewValue == null)
                {
                    textInlineElement.Text = null;
                    roundInlineElement.Text = null;
                    return;
                }

                roundInlineElement.Text = "~";
                // Types other than int, double and string leave the value Run unchanged; for
                // example, int 1500 with format "N0" shows "1,500" under an en-US culture.
                if (inlineContainer.Text is int)
                {
                    textInlineElement.Text = ((int?)inlineContainer.Text)?.ToString(inlineContainer.StringFormat);               
                }
                if (inlineContainer.Text is double)
                {
                    textInlineElement.Text = ((double?)inlineContainer.Text)?.ToString(inlineContainer.StringFormat);
                }

                if (inlineContainer.Text is string)
                {
                    // Strings are shown as they are, but TakeoverTheValueFromTextBlock takes over
                    // only int and double.
                    textInlineElement.Text = inlineContainer.Text as string;
                }
            }
        }

       

        private TextBlock GetTextBlock()
        {
            if (ShowButton)
            {
                // With the button present, the TextBlock has moved to index 1.
                return ((Child as StackPanel)?.Children[1]) as TextBlock;
            }

            return ((Child as StackPanel)?.Children[0]) as TextBlock;
        }
  
        /// <summary>
        /// Wert zur Berechnung nehmen
        /// </summary>
        /// <param name="textBlock"></param>
        private void TakeoverTheValueFromTextBlock(TextBlock textBlock)

        {
            // Parses the displayed text, so the rounded value is taken over: double 3.14159 with
            // format "F2" yields 3.14.
            GetInlineElements(textBlock, out _, out var textInlineElement);

            if (Text is int)
            {
                // AllowThousands lets group separators pass, so "1,500" parses back to 1500 under
                // the current culture.
                TakeoverValue = int.Parse(textInlineElement.Text, System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowLeadingSign);
                return;
            }

            if (Text is double)
            {
                TakeoverValue = double.Parse(textInlineElement.Text);
                return;
            }
        }
    }
}
