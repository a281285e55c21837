/*
 * Wraps a DocumentPaginator and returns each page as a bitmap of the original page with a header
 * drawn over it. The header has two text lines, the one-based page number near the right edge and
 * a rule underneath. Page count and source come from the inner paginator. The page size used for
 * the bitmap and layout is stored here, and HeaderLine1 and HeaderLine2 can change between GetPage
 * calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Telvibex.Common.Wpf.Printing
{
    public class FlowDocHeaderPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator _paginator;
        /// <summary>
        /// This is separate from the inner paginator's page size; setting PageSize changes only
        /// this value.
        /// </summary>
        private Size _pageSize;

        public FlowDocHeaderPaginator(DocumentPaginator paginator, Size pageSize, string headerLine1, string headerLine2)
        {
            _pageSize = pageSize;
            _paginator = paginator;
            HeaderLine1 = headerLine1;
            HeaderLine2 = headerLine2;
        }

        public string HeaderLine1 { get; set; }
        public string HeaderLine2 { get; set; }
        public override bool IsPageCountValid => _paginator.IsPageCountValid;
        public override int PageCount => _paginator.PageCount;
        public override Size PageSize { get => _pageSize; set => _pageSize = value; }
        public override IDocumentPaginatorSource Source => _paginator.Source;

        public override DocumentPage GetPage(int pageNumber)
        {
            //Get original page
            DocumentPage page = _paginator.GetPage(pageNumber);

            //Create canvas
            var canvas = new Canvas();

            //Convert original page to bitmap as background
            var original = new RenderTargetBitmap((int)_pageSize.Width, (int)PageSize.Height, 96, 96, PixelFormats.Default);
            // At 96 DPI one pixel equals one device-independent unit, so the bitmap matches
            // _pageSize. The original page's text becomes pixels in the output.
            original.Render(page.Visual);

            //Add it to a image and to canvas
            var image = new Image();
            image.Width = _pageSize.Width;
            image.Height = _pageSize.Height;
            image.Source = original;
            canvas.Children.Add(image);

            var greyBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(122, 122, 122));

            //Add header content to the canvas
            var textBlockTitle = new TextBlock();
            textBlockTitle.Text = HeaderLine1;
            textBlockTitle.FontSize = 14;
            textBlockTitle.Foreground = greyBrush;
            Canvas.SetTop(textBlockTitle, 40);
            Canvas.SetLeft(textBlockTitle, 70);
            canvas.Children.Add(textBlockTitle);

            var textBlockPrinter = new TextBlock();
            textBlockPrinter.Text = HeaderLine2;
            textBlockPrinter.FontStyle = FontStyles.Italic;
            textBlockPrinter.FontSize = 9;
            textBlockPrinter.Foreground = greyBrush;
            Canvas.SetTop(textBlockPrinter, 55);
            Canvas.SetLeft(textBlockPrinter, 70);
            canvas.Children.Add(textBlockPrinter);

            var textBlockPageNumber = new TextBlock();
            textBlockPageNumber.Text = (pageNumber + 1).ToString();
            textBlockPageNumber.Foreground = greyBrush;
            textBlockPageNumber.HorizontalAlignment = HorizontalAlignment.Right;
            Canvas.SetTop(textBlockPageNumber, 45);
            // The number sits 85 units in from the right edge; for example, on a 793.7-wide page
            // it starts at x = 708.7.
            Canvas.SetLeft(textBlockPageNumber, _pageSize.Width - 85);
            canvas.Children.Add(textBlockPageNumber);

            // The rule starts at x = 70 and is 150 units narrower than the page, so a 793.7-wide
            // page gives a 643.7-long line ending 80 units from the right edge.
            var horizontalLine = new Rectangle() { Width = _pageSize.Width - 150, Height = 1, Fill = greyBrush };
            Canvas.SetTop(horizontalLine, 67);
            Canvas.SetLeft(horizontalLine, 70);
            canvas.Children.Add(horizontalLine);

            //Return a new page built from the canvas
            canvas.Measure(_pageSize);
            // Measure and Arrange lay out the canvas explicitly, because it is not hosted in a
            // window that would do this.
            canvas.Arrange(new Rect(new System.Windows.Point(0, 0), PageSize));

            // The original page's bleed and content boxes are kept, so the printable areas stay
            // the same.
            return new DocumentPage(canvas, _pageSize, page.BleedBox, page.ContentBox);
        }
    }
}
