/*
 * Draws a frame and cell lines on top of a Grid each time it renders, using one Pen held in
 * _linePen. The pen's colour comes from the GridLineBrush dependency property and its width from
 * GridLineThickness. Changing the brush, the thickness or OuterFrameVisible invalidates the
 * visual, so OnRender runs again. Line positions are found by walking RowDefinitions and
 * ColumnDefinitions and adding up their ActualHeight and ActualWidth, so the lines follow the
 * sizes from the last layout pass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telvibex.Common.Wpf.Helper;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// helper to make a grid with frame pen.
    /// </summary>
    public class CustomGrid : Grid
    {
        /// <summary>
        /// Backing field for OuterFrameVisible, which decides the outer rectangle, every row's top
        /// line and the left line of column 0.
        /// </summary>
        private bool _outerFrameVisible;

        /// <summary>
        /// Black pen, 1 unit wide, until GridLineBrush or GridLineThickness is set. The brush
        /// callback changes this pen in place, while the thickness setter replaces it.
        /// </summary>
        private Pen _linePen = new Pen(Brushes.Black, 1);

        /// <summary>
        /// The metadata sets no default value, so the pen stays black until a brush is actually
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty GridLineBrushProperty =
            DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(CustomGrid),
                new FrameworkPropertyMetadata(OnBrushChanged));

        public CustomGrid()
        {
            OuterFrameVisible = true;

        }

        /// <summary>
        /// color of pen
        /// </summary>
        public Brush GridLineBrush
        {
            get { return (Brush)GetValue(GridLineBrushProperty); }
            set { SetValue(GridLineBrushProperty, value); }
        }

        public Brush GridLineBrushHidden { get; set; }

        /// <summary>
        /// Thickness of pen
        /// </summary>
        public double GridLineThickness
        {
            get { return _linePen.Thickness; }
            set
            {
                // Builds a new pen that keeps the current brush, so setting the brush and the
                // thickness in either order gives both.
                _linePen = new Pen(_linePen.Brush, value);
                InvalidateVisual();
            }
        }

        /// <summary>
        /// set if the outer side frame will be drawn with pen
        /// </summary>
        public bool OuterFrameVisible
        {
            get { return _outerFrameVisible; }
            set
            {
                _outerFrameVisible = value;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// call to re-draw canvas
        /// </summary>
        /// <param name="dc"></param>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // The frame covers the full ActualWidth by ActualHeight and is drawn before the inner
            // lines.
            if (OuterFrameVisible)
                dc.DrawRectangle(null, _linePen, new Rect(0, 0, ActualWidth, ActualHeight));
            DrawAllGridLines(dc);
        }

        private static void OnBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = d as CustomGrid;
            if (grid == null) return;

            // A new value that is not a Brush, such as null, leaves the pen with no brush, so no
            // lines show.
            grid._linePen.Brush = e.NewValue as Brush;
            grid.InvalidateVisual();
        }

        private void DrawAllGridLines(DrawingContext dc)
        {
            // Running top offset of the current row, advanced by each row's ActualHeight after its
            // cells are drawn.
            double yEnd = 0;
            int rowCount = RowDefinitions.Count;
            for (int row = 0; row < rowCount; ++row)
            {
                var rowDef = RowDefinitions[row];
                double xEnd = 0;
                // Reset for each row. Starting at -1 means column 0's left line is never skipped
                // by the adjacency test.
                int lastColStart = -1;
                // With the frame on, every row gets a top line. With it off, this works out to
                // rows after the first that GridHelper.IsRowEmpty reports as not empty, so row 0's
                // top edge is never drawn.
                bool hasCompleteHorzLine = OuterFrameVisible ||
                             row > 0 && !GridHelper.IsRowEmpty(this, row) ||
                             !OuterFrameVisible && row > 0 && row < (rowCount - 1) && !GridHelper.IsRowEmpty(this, row) ;

                int colCount = ColumnDefinitions.Count;
                for (int col = 0; col < colCount; ++col)
                {
                    // Each cell draws only its left edge. Without the frame, column 0's left edge
                    // (the grid's outer side) is left out.
                    bool showVertLines = OuterFrameVisible || col > 0;
                    var colDef = ColumnDefinitions[col];
                    // When the check is true for column c, the left line of column c+1 is skipped.
                    // This only happens if the check is false at c+1, because that check runs
                    // first and would move lastColStart on to c+2.
                    if (GridHelper.AreAdjacentColumnsEmpty(this, row, col))
                        lastColStart = col + 1;
                    if (lastColStart != col && showVertLines)
                        dc.DrawLine(_linePen, new Point(xEnd, yEnd), new Point(xEnd, yEnd + rowDef.ActualHeight));
                    if (hasCompleteHorzLine)
                        dc.DrawLine(_linePen, new Point(xEnd, yEnd), new Point(xEnd + colDef.ActualWidth, yEnd));
                    // Running left offset. For example, widths 50 and 80 put the second column's
                    // left line at x = 50.
                    xEnd += colDef.ActualWidth;
                }
                yEnd += rowDef.ActualHeight;
            }
        }
    }
}
