// Stand-in for Visiblox.Charts.Chart (not served on NuGet): a plain chart control. It draws the
// points of its series (joined by a line for a LineSeries) scaled into its area, with the axis
// titles; Behaviour (zoom, pan) is kept but not acted on, and there are no tick labels.
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Visiblox.Charts
{
    [ContentProperty(nameof(Series))]
    public class Chart : Control
    {
        private const double Margin = 24;
        private const double PointRadius = 3;

        public static readonly DependencyProperty BehaviourProperty = DependencyProperty.Register(
            nameof(Behaviour), typeof(BehaviourBase), typeof(Chart), new PropertyMetadata(null));

        public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register(
            nameof(XAxis), typeof(LinearAxis), typeof(Chart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty YAxisProperty = DependencyProperty.Register(
            nameof(YAxis), typeof(LinearAxis), typeof(Chart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            nameof(Series), typeof(FreezableCollection<ChartSeries>), typeof(Chart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Chart()
        {
            // A change inside the series (items, points, settings) draws the chart again (AffectsRender).
            SetValue(SeriesProperty, new FreezableCollection<ChartSeries>());
        }

        public BehaviourBase Behaviour
        {
            get => (BehaviourBase)GetValue(BehaviourProperty);
            set => SetValue(BehaviourProperty, value);
        }

        public LinearAxis XAxis
        {
            get => (LinearAxis)GetValue(XAxisProperty);
            set => SetValue(XAxisProperty, value);
        }

        public LinearAxis YAxis
        {
            get => (LinearAxis)GetValue(YAxisProperty);
            set => SetValue(YAxisProperty, value);
        }

        public FreezableCollection<ChartSeries> Series => (FreezableCollection<ChartSeries>)GetValue(SeriesProperty);

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var area = new Rect(Margin, Margin, Math.Max(0, ActualWidth - 2 * Margin), Math.Max(0, ActualHeight - 2 * Margin));
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
            var axisPen = new Pen(Foreground ?? Brushes.Black, 1);
            drawingContext.DrawLine(axisPen, area.BottomLeft, area.BottomRight);
            drawingContext.DrawLine(axisPen, area.BottomLeft, area.TopLeft);
            DrawText(drawingContext, XAxis?.Title, new Point(area.Left, area.Bottom + 4));
            DrawText(drawingContext, YAxis?.Title, new Point(4, 4 + Margin / 2));

            var allSeries = Series.Select(s => (Series: s, Points: s.DataSeries?.GetPoints().ToList())).Where(s => s.Points != null).ToList();
            var allPoints = allSeries.SelectMany(s => s.Points).ToList();
            if (allPoints.Count == 0 || area.Width <= 0 || area.Height <= 0)
            {
                return;
            }
            var minX = allPoints.Min(p => p.X);
            var maxX = allPoints.Max(p => p.X);
            var minY = allPoints.Min(p => p.Y);
            var maxY = allPoints.Max(p => p.Y);
            var scaleX = maxX > minX ? area.Width / (maxX - minX) : 0;
            var scaleY = maxY > minY ? area.Height / (maxY - minY) : 0;
            Point ToArea(Point p) => new Point(
                scaleX > 0 ? area.Left + (p.X - minX) * scaleX : area.Left + area.Width / 2,
                scaleY > 0 ? area.Bottom - (p.Y - minY) * scaleY : area.Top + area.Height / 2);

            foreach (var (series, points) in allSeries)
            {
                var pen = new Pen(series.Stroke, 1.5);
                var areaPoints = points.Select(ToArea).ToList();
                for (var i = 0; i < areaPoints.Count; i++)
                {
                    if (series.JoinsPoints && i > 0)
                    {
                        drawingContext.DrawLine(pen, areaPoints[i - 1], areaPoints[i]);
                    }
                    drawingContext.DrawEllipse(series.Stroke, null, areaPoints[i], PointRadius, PointRadius);
                }
            }
        }

        private void DrawText(DrawingContext drawingContext, object text, Point origin)
        {
            if (text == null)
            {
                return;
            }
            var formatted = new FormattedText(text.ToString(), CultureInfo.CurrentUICulture, FlowDirection,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground ?? Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
            drawingContext.DrawText(formatted, origin);
        }
    }
}
