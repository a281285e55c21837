/*
 * Wraps another DocumentPaginator and exposes either all of its pages or a one-based, inclusive
 * PageRange, optionally drawing a "Seite - n" label on each page. GetPage shifts the requested
 * index by the range start and fetches that page from the inner paginator. It then stacks the
 * page's visual and the label in a new ContainerVisual. Page size is read from, and written to,
 * the inner paginator.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Printing
{
    public class FlowDocCustomPaginator : DocumentPaginator
    {
        public delegate void DrawHeaderFooter(DrawingContext context, Rect bounds, int pageNr);

        private readonly int _endIndex;
        private readonly bool _header;
        private readonly int _startIndex;

        private PageRange? _pageRange;
        private DocumentPaginator _paginator;

        public FlowDocCustomPaginator(DocumentPaginator paginator, bool header, PageRange? pageRange)
        {
            _paginator = paginator;
            _header = header;
            _pageRange = pageRange;

            if (_pageRange != null)
            {
                // The range is one-based and inclusive. For example, PageFrom 2 and PageTo 4 give
                // inner indices 1 to 3 and a PageCount of 3.
                _startIndex = pageRange.Value.PageFrom - 1;
                _endIndex = pageRange.Value.PageTo - 1;
            }
            else
            {
                // Without a range the offset is zero, so page numbers pass straight through and
                // the count comes from the inner paginator.
                _startIndex = _endIndex = 0;
            }
        }

        /// <summary>
        /// With a range, the count is reported as valid at once, even if the inner paginator is
        /// still paginating.
        /// </summary>
        public override bool IsPageCountValid => _pageRange != null || _paginator.IsPageCountValid;
        public override int PageCount => _pageRange != null ? (_endIndex - _startIndex) + 1 : _paginator.PageCount;
        public override Size PageSize { get => _paginator.PageSize; set => _paginator.PageSize = value; }
        public override IDocumentPaginatorSource Source => _paginator.Source;

        public override DocumentPage GetPage(int pageNumber)
        {
            return ModifyPage(_paginator, pageNumber + _startIndex, _header);
        }

        public DocumentPage ModifyPage(DocumentPaginator paginator, int pageNumber, bool header)
        {
            Visual page = paginator.GetPage(pageNumber).Visual;

            var fixedDocument = new ContainerVisual();
            var fixedPage = new ContainerVisual { Transform = new TranslateTransform(0, 0) };
            fixedPage.Children.Add(page);

            fixedDocument.Children.Add(fixedPage);
            if (header)
            {
                // The label shows the inner page number, not the position within the range. With
                // PageFrom 3, GetPage(0) is labelled "Seite - 3".
                DrawingVisual headerDraw = CreateDrawVisualHeader(pageNumber + 1);
                // The label is added after the page, so it is drawn on top of the page content.
                fixedDocument.Children.Add(headerDraw);
            }

            return new DocumentPage(fixedDocument, paginator.PageSize, new Rect(new Point(), paginator.PageSize), new Rect(new Point(0, 0), paginator.PageSize));
        }

        private static DrawingVisual CreateDrawVisualHeader(int pageNumber)
        {
            var drawingVisual = new DrawingVisual();

            using (DrawingContext context = drawingVisual.RenderOpen())
            {
                var text = new FormattedText(
                    string.Format("Seite - {0}", pageNumber),
                    System.Globalization.CultureInfo.GetCultureInfo("de-DE"),
                    FlowDirection.LeftToRight,
                    new Typeface("Arial"), 12, Brushes.DimGray,
                    VisualTreeHelper.GetDpi(drawingVisual).PixelsPerDip);

                // The label is drawn at a fixed offset of 76 across and 38 down from the page's
                // top-left corner.
                context.DrawText(text, new System.Windows.Point(76, 38));
            }

            return drawingVisual;
        }
    }
}
