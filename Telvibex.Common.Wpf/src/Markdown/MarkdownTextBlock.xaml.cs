/*
 * Shows Markdown in a rich text box: each change of MarkdownText either clears the box's blocks,
 * for empty or whitespace text, or replaces its whole document with one built by
 * MarkdownHelper.CreateFlowDocument.
 */
namespace Telvibex.Common.Wpf.Markdown
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MarkdownTextBlock.xaml.
    /// </summary>
    public partial class MarkdownTextBlock : UserControl
    {
        public static readonly DependencyProperty MarkdownTextProperty =
       DependencyProperty.Register("MarkdownText", typeof(string), typeof(MarkdownTextBlock),
           new PropertyMetadata(string.Empty, OnMarkdownTextChanged));

        public string MarkdownText
        {
            get => (string)GetValue(MarkdownTextProperty);
            set => SetValue(MarkdownTextProperty, value);
        }

        public MarkdownTextBlock()
        {
            InitializeComponent();
        }

        private static void OnMarkdownTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MarkdownTextBlock _markdownTextBlock)
            {
                _markdownTextBlock.UpdateMarkdown();
            }
        }

        /// <summary>
        /// Clearing keeps the current document object, while other text swaps in a new FlowDocument
        /// whose top-level blocks other than headings, paragraphs and lists are dropped; a parsing
        /// error shows as a red message instead.
        /// </summary>
        private void UpdateMarkdown()
        {
            if (string.IsNullOrWhiteSpace(MarkdownText))
            {
                MarkdownRichTextBox.Document.Blocks.Clear();
                return;
            }
            MarkdownRichTextBox.Document = MarkdownHelper.CreateFlowDocument(MarkdownText);
        }
    }
}
