using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Markdig;
using Markdig.Extensions.EmphasisExtras;
using Markdig.Extensions.Tables;
using Markdig.Syntax;
using Markdig.Syntax.Inlines;
using Block = Markdig.Syntax.Block;
using Inline = Markdig.Syntax.Inlines.Inline;
using Table = Markdig.Extensions.Tables.Table;
using TableCell = Markdig.Extensions.Tables.TableCell;
using TableRow = Markdig.Extensions.Tables.TableRow;

namespace Telvibex.Common.Wpf.Markdown
{
    /// <summary>
    /// Helper class for converting Markdown to WPF TextBlock.
    /// </summary>
    public static class MarkdownHelper
    {
        #region Fields

        /// <summary>
        /// Registers a attached dependency property to the WPF dependency property system.
        /// Via this attached property, Markdown is applied to a control.
        /// </summary>
        public static readonly DependencyProperty DocumentFontSizeProperty =
            DependencyProperty.RegisterAttached(
            "DocumentFontSize",
            typeof(double),
            typeof(MarkdownHelper),
            new PropertyMetadata(0.0));

        /// <summary>
        /// Registers a attached dependency property to the WPF dependency property system.
        /// Via this attached property, Markdown is applied to a control.
        /// </summary>
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.RegisterAttached(
            "Document",
            typeof(string),
            typeof(MarkdownHelper),
            new PropertyMetadata(string.Empty, OnMarkdownDocumentChanged));

        /// <summary>
        /// Registers a attached dependency property to the WPF dependency property system.
        /// Via this attached property, Markdown is applied to a control.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.RegisterAttached(
            "Content",
            typeof(string),
            typeof(MarkdownHelper),
            new PropertyMetadata(string.Empty, OnMarkdownContentChanged));

        /// <summary>
        /// Registers a attached dependency property to the WPF dependency property system.
        /// Via this attached property, Markdown is applied to a control.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached(
            "Text",
            typeof(string),
            typeof(MarkdownHelper),
            new PropertyMetadata(string.Empty, OnMarkdownTextChanged));

        /// <summary>
        /// Registers a attached dependency property to the WPF dependency property system.
        /// Via this attached property, Markdown is applied to a control.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.RegisterAttached(
            "ToolTip",
            typeof(string),
            typeof(MarkdownHelper),
            new PropertyMetadata(string.Empty, OnMarkdownToolTipChanged));

        #endregion

        #region Properties and events

        /// <summary>
        /// Gets the value of the attached <see cref="DocumentFontSizeProperty" /> property
        /// of a given <see cref="ToolTip" /> control.
        /// </summary>
        /// <param name="element">
        /// The <see cref="ToolTip" /> presenter.
        /// </param>
        /// <returns>
        /// The value of the attached <see cref="DocumentFontSizeProperty" /> property.
        /// </returns>
        public static double GetDocumentFontSize(UIElement element)
        {
            return (double)element.GetValue(DocumentFontSizeProperty);
        }

        /// <summary>
        /// Sets the value of the attached <see cref="DocumentFontSizeProperty" /> property
        /// to a given <see cref="ToolTip" /> control.
        /// </summary>
        /// <param name="element">
        /// The <see cref="ToolTip" /> presenter.
        /// </param>
        /// <param name="value">
        /// The value of the attached <see cref="DocumentFontSizeProperty" /> property.
        /// </param>
        public static void SetDocumentFontSize(UIElement element, double value)
        {
            element.SetValue(DocumentFontSizeProperty, value);
        }

        /// <summary>
        /// Gets the value of the attached <see cref="DocumentProperty" /> property
        /// of a given <see cref="ToolTip" /> FlowDocumentScrollViewer.
        /// </summary>
        /// <param name="element">
        /// The <see cref="ToolTip" /> display element.
        /// </param>
        /// <returns>
        /// The value of the attached <see cref="DocumentProperty" /> property.
        /// </returns>
        public static string GetDocument(UIElement element)
        {
            return (string)element.GetValue(DocumentProperty);
        }

        /// <summary>
        /// Sets the value of the attached <see cref="DocumentProperty" /> property
        /// to a given <see cref="ToolTip" /> FlowDocumentScrollViewer.
        /// </summary>
        /// <param name="element">
        /// The <see cref="ToolTip" /> display element.
        /// </param>
        /// <param name="value">
        /// The Markdown text.
        /// </param>
        public static void SetDocument(UIElement element, string value)
        {
            element.SetValue(DocumentProperty, value);
        }

        /// <summary>
        /// Gets the value of the attached <see cref="ContentProperty" /> property
        /// of a given <see cref="ToolTip" /> presenter.
        /// </summary>
        /// <param name="element">
        /// The <see cref="ToolTip" /> presenter.
        /// </param>
        /// <returns>
        /// The value of the attached <see cref="ContentProperty" /> property.
        /// </returns>
        public static string GetContent(UIElement element)
        {
            return (string)element.GetValue(ContentProperty);
        }

        /// <summary>
        /// Sets the value of the attached <see cref="ContentProperty" /> property
        /// to a given <see cref="ToolTip" /> presenter.
        /// </summary>
        /// <param name="element">
        /// The <see cref="ToolTip" /> presenter.
        /// </param>
        /// <param name="value">
        /// The Markdown text.
        /// </param>
        public static void SetContent(UIElement element, string value)
        {
            element.SetValue(ContentProperty, value);
        }

        /// <summary>
        /// Gets the value of the attached <see cref="TextProperty" /> property
        /// of a given <see cref="ToolTip" /> presenter.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="ToolTip" /> presenter.
        /// </param>
        /// <returns>
        /// The value of the attached <see cref="TextProperty" /> property.
        /// </returns>
        public static string GetText(DependencyObject obj)
        {
            return (string)obj.GetValue(TextProperty);
        }

        /// <summary>
        /// Sets the value of the attached <see cref="TextProperty" /> property
        /// to a given <see cref="ToolTip" /> presenter.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="ToolTip" /> presenter.
        /// </param>
        /// <param name="value">
        /// The Markdown text.
        /// </param>
        public static void SetText(DependencyObject obj, string value)
        {
            obj.SetValue(TextProperty, value);
        }

        /// <summary>
        /// Gets the value of the attached <see cref="ToolTipProperty" /> property
        /// of a given <see cref="ToolTip" /> presenter.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="ToolTip" /> presenter.
        /// </param>
        /// <returns>
        /// The attached <see cref="ToolTipProperty" /> property.
        /// </returns>
        public static string GetToolTip(DependencyObject obj)
        {
            return (string)obj.GetValue(ToolTipProperty);
        }

        /// <summary>
        /// Sets the value of the attached <see cref="ToolTipProperty" /> property
        /// to a given <see cref="ToolTip" /> presenter.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="ToolTip" /> presenter.
        /// </param>
        /// <param name="value">
        /// The Markdown text.
        /// </param>
        public static void SetToolTip(DependencyObject obj, string value)
        {
            obj.SetValue(ToolTipProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts a markdown text to a FlowDocument that can be used in a TextBlock.
        /// </summary>
        /// <param name="markdownText">The markdown text to convert.</param>
        /// <returns>A FlowDocument containing the formatted content.</returns>
        public static FlowDocument CreateFlowDocument(string markdownText)
        {
            FlowDocument _result = new FlowDocument();

            // Null or whitespace input yields an empty document rather than an error.
            if (string.IsNullOrWhiteSpace(markdownText))
            {
                return _result;
            }

            try
            {
                // This pipeline has no extensions, so tables and other extension syntax are not
                // recognised here, unlike CreateBlocks and CreateInlines, which use
                // UseAdvancedExtensions.
                MarkdownPipeline _pipeline = new MarkdownPipelineBuilder().Build();
                MarkdownDocument _document = Markdig.Markdown.Parse(markdownText, _pipeline);
                // Blocks that ConvertBlock(Block) does not handle come back as null and are
                // dropped.
                foreach (Block _block in _document)
                {
                    System.Windows.Documents.Block _wpfBlock = ConvertBlock(_block);
                    if (_wpfBlock != null)
                    {
                        _result.Blocks.Add(_wpfBlock);
                    }
                }
            }
            catch (Exception _parsingException)
            {
                Paragraph _errorParagraph = new Paragraph(new Run($"Fehler beim Parsen: {_parsingException.Message}"))
                {
                    Foreground = Brushes.Red,
                };
                _result.Blocks.Add(_errorParagraph);
            }
            return _result;
        }

        /// <summary>
        /// Called when <see cref="TextProperty" /> property changes.
        /// This method updates the <see cref="TextBlock" />
        /// with the Markdown.
        /// </summary>
        /// <param name="d">
        /// The ToolTip Presenter.
        /// </param>
        /// <param name="e">
        /// The instance containing the event data.
        /// </param>
        private static void OnMarkdownTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null, empty or whitespace values return early, so an earlier Markdown tooltip or
            // content stays in place when the property is cleared.
            if (string.IsNullOrWhiteSpace(e.NewValue as string))
            {
                return;
            }

            string _text = e.NewValue as string;

            // ToolTip is checked before ContentControl because ToolTip derives from
            // ContentControl; both branches do the same thing.
            if (d is ToolTip _toolTip)
            {
                _toolTip.Content = CreateTextBlock(_text);
            }
            else if (d is ContentControl _contentControl)
            {
                _contentControl.Content = CreateTextBlock(_text);
            }
            else if (d is TextBlock _textBlock)
            {
                PopulateTextBlock(_textBlock, _text);
            }
        }

        /// <summary>
        /// Called when <see cref="GetContent(UIElement)" /> property changes.
        /// This method updates the <see cref="RadioButton" />
        /// with the Markdown.
        /// </summary>
        /// <param name="d">
        /// The ToolTip Presenter.
        /// </param>
        /// <param name="e">
        /// The instance containing the event data.
        /// </param>
        private static void OnMarkdownContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only RadioButton targets are handled; on any other element the property is stored
            // but has no visible effect.
            if (string.IsNullOrWhiteSpace(e.NewValue as string))
            {
                return;
            }

            string _content = e.NewValue as string;

            if (d is RadioButton _radioButton)
            {
                _radioButton.Content = CreateTextBlock(_content);
            }
        }

        /// <summary>
        /// Called when <see cref="DocumentProperty" /> property changes.
        /// This method updates the <see cref="FlowDocument" />
        /// with the Markdown.
        /// </summary>
        /// <param name="d">
        /// The ToolTip Presenter.
        /// </param>
        /// <param name="e">
        /// The instance containing the event data.
        /// </param>
        private static void OnMarkdownDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The document is only rebuilt for a FlowDocumentScrollViewer and only when the text
            // is not blank; blank text keeps the previous document.
            if (string.IsNullOrWhiteSpace(e.NewValue as string))
            {
                return;
            }

            string _content = e.NewValue as string;

            if (d is FlowDocumentScrollViewer _scrollViewer)
            {
                FlowDocument _document = new FlowDocument();
                // The font size is read when the document is built, so DocumentFontSize must be
                // set before Document; a later change to the size alone does not rebuild. With the
                // default 0.0 the FlowDocument keeps its own font size.
                double _fontSize = GetDocumentFontSize(_scrollViewer);
                if (_fontSize > 0)
                {
                    _document.FontSize = _fontSize;
                }
                // CreateBlocks has no try/catch, so unlike CreateFlowDocument a parse or
                // conversion exception here propagates out of the property-changed callback.
                CreateBlocks(_document.Blocks, _content);
                _scrollViewer.Document = _document;
            }
        }

        /// <summary>
        /// Called when <see cref="ToolTipProperty" /> property changes.
        /// This method sets the tool tip of the element
        /// to a <see cref="TextBlock" /> with the Markdown.
        /// </summary>
        /// <param name="d">
        /// The element.
        /// </param>
        /// <param name="e">
        /// The instance containing the event data.
        /// </param>
        private static void OnMarkdownToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A blank new value leaves the previous tooltip on the element rather than removing
            // it.
            if (d is FrameworkElement _element)
            {
                string _toolTipText = e.NewValue as string;
                if (!string.IsNullOrWhiteSpace(_toolTipText))
                {
                    _element.ToolTip = CreateTextBlock(_toolTipText);
                }
            }
        }

        /// <summary>
        /// Creates a <see cref="TextBlock" /> with Markdown.
        /// </summary>
        /// <param name="markdownText">
        /// The Markdown text.
        /// </param>
        /// <param name="atTheEndNewLine">
        /// The new Line is at the end.
        /// </param>
        /// <returns>
        /// The <see cref="TextBlock" />.
        /// </returns>
        public static TextBlock CreateTextBlock(string markdownText, bool atTheEndNewLine = false)
        {
            TextBlock _result = new TextBlock()
            {
                TextWrapping = TextWrapping.Wrap,
            };

            PopulateTextBlock(_result, markdownText);

            return _result;
        }

        /// <summary>
        /// Populates an existing <see cref="TextBlock" /> with Markdown.
        /// Alternative, because 'Inlines' is readonly.
        /// </summary>
        /// <param name="textBlock">
        /// The TextBlock control.
        /// </param>
        /// <param name="markdownText">
        /// The Markdown text.
        /// </param>
        private static void PopulateTextBlock(TextBlock textBlock, string markdownText)
        {
            // Whitespace-only text leaves the existing inlines untouched, so clearing the attached
            // property does not empty the TextBlock.
            if (textBlock == null || string.IsNullOrWhiteSpace(markdownText))
            {
                return;
            }

            try
            {
                // Clearing first makes a repeated property change replace the previous content
                // instead of appending to it.
                textBlock.Inlines.Clear();
                CreateInlines(textBlock.Inlines, markdownText);

                // Paragraphs, lists, tables and headings each end with one or more LineBreak
                // inlines; trimming them here stops the block from ending in empty lines. Example:
                // "Hello" yields Run + LineBreak, and only the Run is left.
                while (textBlock.Inlines.Count > 0 && textBlock.Inlines.Last() is LineBreak)
                {
                    textBlock.Inlines.Remove(textBlock.Inlines.Last());
                }
            }
            catch (Exception _parsingException)
            {
                textBlock.Inlines.Clear();
                textBlock.Inlines.Add(new Run($"Fehler beim Parsen: {_parsingException.Message}")
                {
                    Foreground = Brushes.Red,
                });
            }
        }

        /// <summary>
        /// Erstellt Blöcke aus Markdown Text und fügt sie zur BlockCollection hinzu.
        /// </summary>
        public static void CreateBlocks(BlockCollection blocks, string markdownText)
        {
            // A new pipeline is built on every call; UseAdvancedExtensions enables pipe tables, so
            // Table blocks can reach ConvertBlock.
            MarkdownPipeline _pipeline = new MarkdownPipelineBuilder().UseAdvancedExtensions().Build();
            MarkdownDocument _document = Markdig.Markdown.Parse(markdownText, _pipeline);

            foreach (Block _block in _document)
            {
                ConvertBlock(_block, blocks);
            }
        }

        private static Paragraph CreateHeadingParagraph(HeadingBlock heading)
        {
            Paragraph _paragraph = new Paragraph();
            _paragraph.FontWeight = FontWeights.Bold;
            // Heading sizes here are 24/20/16/14 for levels 1, 2, 3 and deeper, which differ from
            // CreateHeading and AddHeadingInlines.
            _paragraph.Margin = new Thickness(0, 12, 0, 8);

            // Font-Size basierend auf Heading-Level
            switch (heading.Level)
            {
                case 1:
                    _paragraph.FontSize = 24;
                    break;
                case 2:
                    _paragraph.FontSize = 20;
                    break;
                case 3:
                    _paragraph.FontSize = 16;
                    break;
                default:
                    _paragraph.FontSize = 14;
                    break;
            }

            AddInlineContent(heading.Inline, _paragraph.Inlines);
            return _paragraph;
        }

        /// <summary>
        /// Appends to the given collection rather than returning a block; types other than heading,
        /// paragraph, list and table add nothing.
        /// </summary>
        private static void ConvertBlock(Block block, BlockCollection blocks)
        {
            switch (block)
            {
                case HeadingBlock _heading:
                    blocks.Add(CreateHeadingParagraph(_heading));
                    break;
                case ParagraphBlock _paragraph:
                    blocks.Add(CreateParagraph(_paragraph));
                    break;
                case ListBlock _list:
                    blocks.Add(CreateList(_list));
                    break;
                case Table _table:
                    blocks.Add(CreateTable(_table));
                    break;
            }
        }

        private static System.Windows.Documents.Table CreateTable(Table table)
        {
            System.Windows.Documents.Table _wpfTable = new System.Windows.Documents.Table()
            {
                Margin = new Thickness(0, 0, 0, 8),
                CellSpacing = 0,
            };

            // Spalten hinzufügen
            int _columnCount = table.ColumnDefinitions.Count;
            // One column per column definition; a row with more cells than definitions still adds
            // all its cells.
            for (int i = 0; i < _columnCount; i++)
            {
                _wpfTable.Columns.Add(new TableColumn());
            }

            // RowGroup erstellen
            TableRowGroup _rowGroup = new TableRowGroup();
            _wpfTable.RowGroups.Add(_rowGroup);

            // Zeilen hinzufügen
            foreach (Block _rowBlock in table)
            {
                if (_rowBlock is TableRow _tableRow)
                {
                    System.Windows.Documents.TableRow _wpfRow = new System.Windows.Documents.TableRow();

                    // Header-Zeile?
                    if (_tableRow.IsHeader)
                    {
                        _wpfRow.FontWeight = FontWeights.Bold;
                        _wpfRow.Background = Brushes.LightGray;
                    }

                    // Zellen hinzufügen
                    foreach (Block _cellBlock in _tableRow)
                    {
                        if (_cellBlock is TableCell _tableCell)
                        {
                            System.Windows.Documents.TableCell _wpfCell = new System.Windows.Documents.TableCell()
                            {
                                Padding = new Thickness(6, 3, 6, 3),
                                BorderBrush = Brushes.Gray,
                                BorderThickness = new Thickness(0, 0, 1, 1),
                            };

                            // Zell-Inhalt hinzufügen
                            Paragraph _cellParagraph = new Paragraph();
                            foreach (Block _cellContent in _tableCell)
                            {
                                // Only paragraph content is copied into a cell; all of a cell's
                                // paragraphs are merged into a single WPF paragraph.
                                if (_cellContent is ParagraphBlock _paragraph && _paragraph.Inline != null)
                                {
                                    AddInlineContent(_paragraph.Inline, _cellParagraph.Inlines);
                                }
                            }
                            _wpfCell.Blocks.Add(_cellParagraph);
                            _wpfRow.Cells.Add(_wpfCell);
                        }
                    }
                    _rowGroup.Rows.Add(_wpfRow);
                }
            }
            return _wpfTable;
        }

        /// <summary>
        /// Uses the extended pipeline, so tables are turned into inline grids here.
        /// </summary>
        private static void CreateInlines(InlineCollection inlines, string markdownText)
        {
            MarkdownPipeline _pipeline = new MarkdownPipelineBuilder().UseAdvancedExtensions().Build();
            MarkdownDocument _document = Markdig.Markdown.Parse(markdownText, _pipeline);

            foreach (Block _block in _document)
            {
                ConvertBlockToInlines(_block, inlines);
            }
        }

        private static void ConvertBlockToInlines(Block block, InlineCollection inlines)
        {
            switch (block)
            {
                case HeadingBlock _heading:
                    AddHeadingInlines(_heading, inlines);
                    break;
                case ParagraphBlock _paragraph:
                    AddParagraphInlines(_paragraph, inlines);
                    break;
                case ListBlock _list:
                    AddListInlines(_list, inlines);
                    break;
                case Table _table:
                    AddTableInlines(_table, inlines);
                    break;
            }
        }

        /// <summary>
        /// A TextBlock cannot hold block elements, so the table is built as a Grid inside an
        /// InlineUIContainer.
        /// </summary>
        private static void AddTableInlines(Table table, InlineCollection inlines)
        {
            Grid _grid = new Grid()
            {
                Margin = new Thickness(0, 5, 0, 5),
            };

            // Spalten basierend auf Tabellendefinition erstellen
            if (table.ColumnDefinitions != null)
            {
                foreach (TableColumnDefinition _columnDef in table.ColumnDefinitions)
                {
                    _grid.ColumnDefinitions.Add(new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });
                }
            }

            // Zeilen verarbeiten
            int _rowIndex = 0;
            foreach (Block _rowBlock in table)
            {
                if (_rowBlock is TableRow _tableRow)
                {
                    // Each Markdown row gets one auto-height grid row; _rowIndex counts only
                    // actual TableRow blocks so cell positions match.
                    _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                    // Zellen in der Zeile verarbeiten
                    int _columnIndex = 0;
                    foreach (Block _cellBlock in _tableRow)
                    {
                        if (_cellBlock is TableCell _tableCell)
                        {
                            // Border für die Zelle erstellen
                            Border _cellBorder = new Border()
                            {
                                BorderBrush = Brushes.Gray,
                                BorderThickness = new Thickness(1),
                                Padding = new Thickness(5, 2, 5, 2),
                                Background = _tableRow.IsHeader ? Brushes.LightGray : Brushes.Transparent,
                            };

                            // Content-Presenter für die Zelle
                            TextBlock _cellTextBlock = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                FontWeight = _tableRow.IsHeader ? FontWeights.Bold : FontWeights.Normal,
                                VerticalAlignment = VerticalAlignment.Center,
                            };

                            // Zell-Inhalt verarbeiten
                            foreach (Block _cellContent in _tableCell)
                            {
                                if (_cellContent is ParagraphBlock _paragraph && _paragraph.Inline != null)
                                {
                                    AddInlineContent(_paragraph.Inline, _cellTextBlock.Inlines);
                                }
                            }
                            _cellBorder.Child = _cellTextBlock;
                            Grid.SetRow(_cellBorder, _rowIndex);
                            Grid.SetColumn(_cellBorder, _columnIndex);
                            _grid.Children.Add(_cellBorder);
                            // Cells are placed by their order within the row; a cell beyond the
                            // defined columns is clamped by Grid into the last column.
                            _columnIndex++;
                        }
                    }
                    _rowIndex++;
                }
            }
            inlines.Add(new InlineUIContainer(_grid) { BaselineAlignment = BaselineAlignment.Top });
            // Two breaks leave an empty line after the table; PopulateTextBlock trims them when
            // the table is last.
            inlines.Add(new LineBreak());
            inlines.Add(new LineBreak());
        }

        private static void AddHeadingInlines(HeadingBlock heading, InlineCollection inlines)
        {
            Span _span = new Span();

            switch (heading.Level)
            {
                case 1:
                    _span.FontSize = 24;
                    _span.FontWeight = FontWeights.Bold;
                    break;
                case 2:
                    _span.FontSize = 20;
                    _span.FontWeight = FontWeights.Bold;
                    break;
                case 3:
                    _span.FontSize = 18;
                    _span.FontWeight = FontWeights.Bold;
                    break;
                default:
                    _span.FontSize = 16;
                    _span.FontWeight = FontWeights.Bold;
                    break;
            }

            AddInlineContent(heading.Inline, _span.Inlines);
            inlines.Add(_span);
            // Two breaks give one empty line between a heading and the next block.
            inlines.Add(new LineBreak()); // Zusätzlicher Umbruch nach Überschrift
            inlines.Add(new LineBreak());
        }

        private static void AddParagraphInlines(ParagraphBlock paragraph, InlineCollection inlines)
        {
            AddInlineContent(paragraph.Inline, inlines);
            inlines.Add(new LineBreak()); // Umbruch nach Absatz
        }

        /// <summary>
        /// Numbering always starts at 1, whatever start number the Markdown list gives.
        /// </summary>
        private static void AddListInlines(ListBlock listBlock, InlineCollection inlines)
        {
            int _itemNumber = 1;
            foreach (Block itemBlock in listBlock)
            {
                if (itemBlock is ListItemBlock _listItem)
                {
                    inlines.Add(CreateListItemInline(listBlock, _listItem, _itemNumber));
                    _itemNumber++;
                }
            }
            // One break after the whole list; for a nested list this lands inside the parent
            // item's content TextBlock.
            inlines.Add(new LineBreak());
        }

        private static InlineUIContainer CreateListItemInline(ListBlock listBlock, ListItemBlock listItem, int itemNumber)
        {
            string _marker = listBlock.IsOrdered ? $"{itemNumber}." : "•";

            // Grid mit 2 Spalten: Marker (fest) + Inhalt (breit)
            Grid _grid = new Grid();
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            // Breite bestimmen
            _grid.SetBinding(FrameworkElement.WidthProperty, new System.Windows.Data.Binding("ActualWidth")
            {
                RelativeSource = new System.Windows.Data.RelativeSource(
                System.Windows.Data.RelativeSourceMode.FindAncestor, typeof(TextBlock), 1),
            });

            // Marker-Textbausteine
            TextBlock _markerBlock = new TextBlock()
            {
                Text = _marker,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(0, 0, 6, 0), // Abstand zum Inhalt
                TextWrapping = TextWrapping.NoWrap,
                VerticalAlignment = VerticalAlignment.Top,
            };

            // Inhalt-Textbausteine
            TextBlock _contentBlock = new TextBlock()
            {
                TextWrapping = TextWrapping.Wrap,
            };

            // Blöcke des Listenelements zu Inlines hinzufügen
            List<Block> _itemBlocks = listItem.ToList();
            for (int i = 0; i < _itemBlocks.Count; i++)
            {
                Block _itemBlock = _itemBlocks[i];
                if (_itemBlock is ParagraphBlock _paragraph)
                {
                    AddInlineContent(_paragraph.Inline, _contentBlock.Inlines);
                    // Zeilenumbruch nur wenn mehrere Blöcke vorhanden sind
                    if (i < _itemBlocks.Count - 1)
                    {
                        _contentBlock.Inlines.Add(new LineBreak());
                    }
                }
                // Verschachtelte Listen behandeln
                else if (_itemBlock is ListBlock _nestedList)
                {
                    AddListInlines(_nestedList, _contentBlock.Inlines);
                }
            }

            // Elemente platzieren
            Grid.SetColumn(_markerBlock, 0);
            Grid.SetColumn(_contentBlock, 1);
            _grid.Children.Add(_markerBlock);
            _grid.Children.Add(_contentBlock);

            // Gridcontainer Rückgabe
            return new InlineUIContainer(_grid)
            {
                BaselineAlignment = BaselineAlignment.TextTop,
            };
        }

        /// <summary>
        /// A null container, as with an empty heading, adds nothing.
        /// </summary>
        private static void AddInlineContent(ContainerInline container, InlineCollection inlines)
        {
            if (container == null)
            {
                return;
            }

            foreach (Inline _inline in container)
            {
                System.Windows.Documents.Inline _wpfInline = ConvertInline(_inline);
                if (_wpfInline != null)
                {
                    inlines.Add(_wpfInline);
                }
            }
        }

        private static System.Windows.Documents.Inline ConvertInline(Inline inline)
        {
            switch (inline)
            {
                case LiteralInline _literal:
                    // Content is a string slice; ToString copies the matched text.
                    return new Run(_literal.Content.ToString());
                case EmphasisInline _emphasis:
                    return CreateEmphasisInline(_emphasis);
                case LineBreakInline _lineBreak:
                    return new LineBreak();
                // Must stay after the EmphasisInline case, since EmphasisInline is also a
                // ContainerInline and would otherwise lose its formatting.
                case ContainerInline _container:
                    Span _span = new Span();
                    foreach (Inline _child in _container)
                    {
                        System.Windows.Documents.Inline _wpfChild = ConvertInline(_child);
                        if (_wpfChild != null)
                        {
                            _span.Inlines.Add(_wpfChild);
                        }
                    }
                    return _span;
                default:
                    // Inline types not handled above, such as code or autolinks, are shown using
                    // their ToString result.
                    return new Run(inline.ToString());
            }
        }

        private static System.Windows.Documents.Inline CreateEmphasisInline(EmphasisInline emphasis)
        {
            Span _span = new Span();

            // Other delimiters, such as '~' from the emphasis extras, give a plain Span with no
            // formatting.
            if (emphasis.DelimiterChar == '*' || emphasis.DelimiterChar == '_')
            {
                // Two delimiters mean bold and any other count means italic, so "***x***" nested
                // as one level each becomes bold around italic.
                if (emphasis.DelimiterCount == 2)
                {
                    _span.FontWeight = FontWeights.Bold;
                }
                else
                {
                    _span.FontStyle = FontStyles.Italic;
                }
            }

            foreach (Inline _childInline in emphasis)
            {
                System.Windows.Documents.Inline _wpfChild = ConvertInline(_childInline);
                if (_wpfChild != null)
                {
                    _span.Inlines.Add(_wpfChild);
                }
            }
            return _span;
        }

        /// <summary>
        /// Overload used by CreateFlowDocument; unlike the BlockCollection overload it does not
        /// convert tables.
        /// </summary>
        private static System.Windows.Documents.Block ConvertBlock(Block block)
        {
            switch (block)
            {
                case HeadingBlock _heading:
                    return CreateHeading(_heading);
                case ParagraphBlock _paragraph:
                    return CreateParagraph(_paragraph);
                case ListBlock _list:
                    return CreateList(_list);
                default:
                    return null; // Nicht unterstützte Blocktypen
            }
        }

        private static Paragraph CreateHeading(HeadingBlock heading)
        {
            Paragraph _result = new Paragraph();

            switch (heading.Level)
            {
                case 1:
                    _result.FontSize = 24;
                    _result.FontWeight = FontWeights.Bold;
                    _result.Margin = new Thickness(0, 16, 0, 8);
                    break;
                case 2:
                    _result.FontSize = 20;
                    _result.FontWeight = FontWeights.Bold;
                    _result.Margin = new Thickness(0, 14, 0, 6);
                    break;
                case 3:
                    _result.FontSize = 18;
                    _result.FontWeight = FontWeights.Bold;
                    _result.Margin = new Thickness(0, 12, 0, 4);
                    break;
                default:
                    _result.FontSize = 16;
                    _result.FontWeight = FontWeights.Bold;
                    _result.Margin = new Thickness(0, 10, 0, 2);
                    break;
            }

            AddInlineContent(heading.Inline, _result.Inlines);
            return _result;
        }

        private static Paragraph CreateParagraph(ParagraphBlock paragraph)
        {
            Paragraph _result = new Paragraph() { Margin = new Thickness(0, 0, 0, 10), };
            AddInlineContent(paragraph.Inline, _result.Inlines);
            return _result;
        }

        /// <summary>
        /// Each list item's child blocks go through ConvertBlock(Block, BlockCollection), so nested
        /// lists and tables inside items are kept.
        /// </summary>
        private static List CreateList(ListBlock listBlock)
        {
            List _list = new List()
            {
                Margin = new Thickness(0, 0, 0, 10),
                MarkerStyle = listBlock.IsOrdered ? TextMarkerStyle.Decimal : TextMarkerStyle.Disc,
            };

            foreach (Block _item in listBlock)
            {
                if (_item is ListItemBlock _listItem)
                {
                    ListItem _wpfListItem = new ListItem();

                    foreach (Block _child in _listItem)
                    {
                        ConvertBlock(_child, _wpfListItem.Blocks);
                    }
                    _list.ListItems.Add(_wpfListItem);
                }
            }
            return _list;
        }
        #endregion
    }
}
