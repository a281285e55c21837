/*
 * Turns the MarkDown string into this TextBlock's inlines. Every change of the property clears the
 * inlines and rebuilds them with Markdig using the shared Pipeline. The output is the optional
 * PrevText wrapped in pieces taken from PrevTextBegrenzer, then each top-level block rendered by
 * RenderInline, RenderList or RenderQuoteBlock, then PostText. If anything throws while building,
 * the raw markdown is shown as plain Text instead. Hyperlinks send their clicks to
 * OnHyperlinkRequestNavigate, which opens only http, https and mailto targets through the shell.
 */
namespace Telvibex.Common.Wpf.Controls.Markdown
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Markdig;
    using Markdig.Syntax;
    using Markdig.Syntax.Inlines;

    /// <summary>
    /// Renders a limited Markdown subset as inlines: paragraphs, lists and quotes, with emphasis,
    /// strikethrough, code spans, entities, line breaks and links inside them. Any other block kind
    /// produces no text.
    /// </summary>
    public class MarkDownTextBlock : TextBlock
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to null and binds two-way by default. A change of this property is the only
        /// thing that triggers rendering.
        /// </summary>
        public static readonly DependencyProperty MarkDownProperty = DependencyProperty.Register(
                "MarkDown",
                typeof(string),
                typeof(MarkDownTextBlock),
                new FrameworkPropertyMetadata(
                        null,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                        OnMarkDownChanged));

        public string MarkDown
        {
            get => (string)this.GetValue(MarkDownProperty);

            set => this.SetValue(MarkDownProperty, value);
        }

        /// <summary>
        /// Built once and shared by all instances. Because single source newlines are treated as
        /// hard breaks, a plain newline in the text starts a new line in the output. RenderInline
        /// turns every LineBreakInline into a LineBreak either way.
        /// </summary>
        private static readonly MarkdownPipeline Pipeline = new MarkdownPipelineBuilder()
            .UseAdvancedExtensions()
            .UseSoftlineBreakAsHardlineBreak()
            .Build();

        private static void OnMarkDownChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is MarkDownTextBlock control)
            {
                var value = e.NewValue as string;

                // The value may be null; OnTextCreating treats null as empty text.
                control.OnTextCreating(value);
            }
        }

        /// <summary>
        /// Renders the markdown text into the inlines of this text block.
        /// </summary>
        /// <param name="originalText"></param>
        protected virtual void OnTextCreating(string originalText)
        {
            try
            {
                // Empty text parses to a document with no blocks, so only the PrevText and
                // PostText parts appear.
                var text = originalText ?? string.Empty;

                this.Inlines.Clear();

                // PrevTextBegrenzer holds up to two pieces split at ';'. For example, "[;]: " with
                // PrevText "Note" gives "[Note]: " before the markdown. Empty pieces are removed,
                // so ";x" yields only "x", which is then used as the opening piece. The opening
                // piece is added even without PrevText; the closing piece is added only with it.
                // Whitespace-only pieces are skipped.
                var beg = this.PrevTextBegrenzer?.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries)?.ToArray();
                if (!string.IsNullOrWhiteSpace(beg?.ElementAtOrDefault(0)))
                {
                    this.Inlines.Add(new Run(beg[0]));
                }
                if (this.PrevText != null)
                {
                    this.Inlines.Add(new Run(this.PrevText));
                    if (!string.IsNullOrWhiteSpace(beg?.ElementAtOrDefault(1)))
                    {
                        this.Inlines.Add(new Run(beg[1]));
                    }
                }

                var parsedDocument = Markdig.Markdown.Parse(text, Pipeline);

                // Adds a LineBreak between top-level blocks but not before the first. Blocks that
                // are not rendered, such as headings, still count, so they leave an empty line
                // between their neighbours.
                var isFirst = true;
                foreach (var block in parsedDocument)
                {
                    if (!isFirst)
                    {
                        this.Inlines.Add(new LineBreak());
                    }
                    isFirst = false;

                    // paragraph
                    if (block is ParagraphBlock paragraph && paragraph is not null)
                    {
                        this.RenderInline(paragraph.Inline, this.Inlines);
                    }
                    else if (block is ListBlock list)
                    {
                        this.RenderList(list, this.Inlines);
                    }
                    else if (block is QuoteBlock quote)
                    {
                        // Top-level quotes start at level 1, so their paragraphs are indented by 4
                        // + 2 = 6 spaces.
                        this.RenderQuoteBlock(quote, this.Inlines, 1);
                    }
                }

                // PostText is separated from the content by a single space; whitespace-only
                // PostText is skipped.
                if (!string.IsNullOrWhiteSpace(this.PostText))
                {
                    this.Inlines.Add(new Run(" "));
                    this.Inlines.Add(new Run(this.PostText));
                }
            }
            catch (Exception)
            {
                // Setting Text replaces any inlines added before the failure, so the raw markdown
                // is shown as it came in.
                this.Text = originalText;
            }
        }

        /// <summary>
        /// PrevText, PrevTextBegrenzer and PostText are plain properties, so changing them does not
        /// re-render; they take effect the next time MarkDown changes.
        /// </summary>
        public string PrevText { get; set; }

        public string PrevTextBegrenzer { get; set; }

        public string PostText { get; set; }

        /// <summary>
        /// Each paragraph is indented by level * 4 + 2 spaces and followed by a LineBreak. For
        /// example, level 1 gives 6 spaces and a nested quote at level 2 gives 10. Other children,
        /// such as lists or code blocks, produce nothing.
        /// </summary>
        private void RenderQuoteBlock(
            QuoteBlock quoteBlock,
            InlineCollection inlines,
            int level = 0)
        {
            var levelPrefix = new string(' ', level * 4);

            foreach (var block in quoteBlock)
            {
                if (block is ParagraphBlock paragraph)
                {
                    inlines.Add(new Run(levelPrefix + "  "));
                    this.RenderInline(paragraph.Inline, inlines);
                    inlines.Add(new LineBreak());
                }
                else if (block is QuoteBlock q)
                {
                    this.RenderQuoteBlock(q, inlines, level + 1);
                }
            }
        }

        /// <summary>
        /// Walks the inline children in order and appends WPF inlines. Emphasis with '*' and the
        /// other delimiters recurses, so nested formatting is kept inside the created span.
        /// </summary>
        private void RenderInline(
            ContainerInline container,
            InlineCollection inlines,
            int indentLevel = 0)
        {
            if (indentLevel > 0)
            {
                inlines.Add(new Run(new string(' ', indentLevel * 4)));
            }

            foreach (var inline in container)
            {
                if (inline is LiteralInline literal)
                {
                    inlines.Add(new Run(literal.Content.ToString()));
                }
                else if (inline is EmphasisInline { DelimiterChar: '*' } emphasis)
                {
                    Span span;
                    // One '*' gives italic; two or more give bold.
                    if (emphasis.DelimiterCount < 2)
                    {
                        span = new Italic();
                    }
                    else
                    {
                        span = new Bold();
                    }

                    this.RenderInline(emphasis, span.Inlines);

                    inlines.Add(span);
                }
                else if (inline is EmphasisInline { DelimiterChar: '_' } emphasis2)
                {
                    // Only the first child's text is kept, so further inlines inside the emphasis
                    // are dropped. A single '_' underlines and a double '_' strikes through.
                    var span = new Run(emphasis2.FirstChild.ToString())
                    {
                        TextDecorations = emphasis2.DelimiterCount >= 2
                            ? System.Windows.TextDecorations.Strikethrough
                            : System.Windows.TextDecorations.Underline,
                    };

                    inlines.Add(span);
                }
                else if (inline is EmphasisInline otherEmphasis)
                {
                    // Other delimiters keep their text: ~~x~~ is struck through, the rest is plain.
                    var span = new Span();
                    // Markdown such as ~~a~~ gets strikethrough here, and the children are still
                    // rendered recursively.
                    if (otherEmphasis.DelimiterChar == '~' && otherEmphasis.DelimiterCount >= 2)
                    {
                        span.TextDecorations = System.Windows.TextDecorations.Strikethrough;
                    }

                    this.RenderInline(otherEmphasis, span.Inlines);

                    inlines.Add(span);
                }
                else if (inline is CodeInline code)
                {
                    // Code spans become plain runs with no monospace styling.
                    inlines.Add(new Run(code.Content));
                }
                else if (inline is HtmlEntityInline entity)
                {
                    // Uses the decoded character, so "&amp;" shows as "&".
                    inlines.Add(new Run(entity.Transcoded.ToString()));
                }
                else if (inline is LineBreakInline)
                {
                    inlines.Add(new LineBreak());
                }
                else if (inline is LinkInline link)
                {
                    // The shown text is the first child's text, or else the URL. Image links also
                    // arrive as LinkInline and are shown as a hyperlink. A relative URL becomes a
                    // relative NavigateUri, which IsWebLink rejects on click. A malformed URL
                    // makes the Uri constructor throw, and OnTextCreating then falls back to the
                    // raw text.
                    var text = link.FirstChild?.ToString() ?? link.Url ?? string.Empty;
                    var hyperLink = new Hyperlink(new Run(text))
                    {
                        NavigateUri = !string.IsNullOrWhiteSpace(link.Url)
                            ? new Uri(link.Url, UriKind.RelativeOrAbsolute)
                            : null,
                    };
                    hyperLink.RequestNavigate += this.OnHyperlinkRequestNavigate;

                    inlines.Add(hyperLink);
                }
            }
        }

        private void RenderList(
            ListBlock listBlock,
            InlineCollection inlines)
        {
            // OrderedStart is the source start number as a string. For example "3." gives 3. For
            // unordered lists it is null and is not used. An ordered list whose start is not a
            // number, such as a lettered one, is shown with bullets.
            int index = 0;
            // Example: "3." makes the items 3., 4., 5., and so on, because index is increased
            // after each item.
            var isOrdered = listBlock.IsOrdered && int.TryParse(listBlock.OrderedStart, out index);

            foreach (var item in listBlock)
            {
                if (item is not ListItemBlock listItemBlock)
                {
                    continue;
                }

                var prefix = isOrdered
                    ? $"{index}. "
                    : "• ";

                inlines.Add(new Run(prefix));

                var isFirst = true;

                // Several blocks inside one item, such as two paragraphs, are separated by a
                // LineBreak and continue on the item's own lines.
                foreach (var itemChild in listItemBlock)
                {
                    if (!isFirst)
                    {
                        inlines.Add(new LineBreak());
                    }
                    isFirst = false;

                    // paragraph
                    if (itemChild is ParagraphBlock paragraph && paragraph is not null)
                    {
                        this.RenderInline(paragraph.Inline, inlines);
                    }
                    else if (itemChild is ListBlock child && child is not null)
                    {
                        // Nested list
                        inlines.Add(new LineBreak());
                        inlines.Add(new Run("  "));
                        this.RenderList(child, inlines);
                    }
                }

                // Every item, including the last, ends with a LineBreak.
                inlines.Add(new LineBreak());

                if (isOrdered)
                {
                    index++;
                }
            }
        }

        /// <summary>
        /// Targets that IsWebLink rejects are marked handled and ignored. Accepted ones are passed
        /// as AbsoluteUri to the shell, which opens them with the system's default handler for that
        /// scheme.
        /// </summary>
        private void OnHyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                if (!IsWebLink(e.Uri))
                {
                    e.Handled = true;
                    return;
                }

                var psi = new System.Diagnostics.ProcessStartInfo()
                {
                    FileName = e.Uri.AbsoluteUri,
                    UseShellExecute = true,
                };

                System.Diagnostics.Process.Start(psi);

                e.Handled = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Accepts only absolute URIs whose scheme is http, https or mailto, compared
        /// case-insensitively; null and relative URIs return false.
        /// </summary>
        private static bool IsWebLink(Uri uri)
        {
            return uri != null
                && uri.IsAbsoluteUri
                && (string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(uri.Scheme, Uri.UriSchemeMailto, StringComparison.OrdinalIgnoreCase));
        }

        #endregion Dependency Properties
    }
}
