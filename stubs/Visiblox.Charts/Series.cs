// Stand-in for the Visiblox.Charts series and axes (not served on NuGet): a series takes its points
// from a BindableDataSeries (ItemsSource, with XValueBinding/YValueBinding read on each item); an
// axis has a title. They are Freezables, so bindings in XAML reach the chart's DataContext, and a
// change in them (or in an observable ItemsSource) makes the chart draw again.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Visiblox.Charts
{
    public class LinearAxis : Animatable
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(object), typeof(LinearAxis), new PropertyMetadata(null));

        public object Title
        {
            get => GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        protected override Freezable CreateInstanceCore() => new LinearAxis();
    }

    public class BindableDataSeries : Animatable
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(BindableDataSeries), new PropertyMetadata(null, OnItemsSourceChanged));

        private static readonly DependencyProperty EvaluatedProperty = DependencyProperty.RegisterAttached(
            "Evaluated", typeof(object), typeof(BindableDataSeries), new PropertyMetadata(null));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public Binding XValueBinding { get; set; }

        public Binding YValueBinding { get; set; }

        /// <summary>
        /// The (x, y) of every item whose X and Y are both numbers; items with a null value are left out.
        /// </summary>
        public IEnumerable<Point> GetPoints()
        {
            if (ItemsSource == null)
            {
                yield break;
            }
            foreach (var item in ItemsSource)
            {
                var x = Evaluate(XValueBinding, item);
                var y = Evaluate(YValueBinding, item);
                if (x != null && y != null)
                {
                    yield return new Point(System.Convert.ToDouble(x), System.Convert.ToDouble(y));
                }
            }
        }

        protected override Freezable CreateInstanceCore() => new BindableDataSeries();

        private static object Evaluate(Binding binding, object item)
        {
            if (binding == null)
            {
                return item;
            }
            var target = new DependencyObject();
            BindingOperations.SetBinding(target, EvaluatedProperty, new Binding
            {
                Path = binding.Path,
                Converter = binding.Converter,
                ConverterParameter = binding.ConverterParameter,
                Source = item
            });
            return target.GetValue(EvaluatedProperty);
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (BindableDataSeries)d;
            if (e.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= series.OnItemsChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += series.OnItemsChanged;
            }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            WritePreamble();
            WritePostscript();
        }
    }

    public abstract class ChartSeries : Animatable
    {
        public static readonly DependencyProperty DataSeriesProperty = DependencyProperty.Register(
            nameof(DataSeries), typeof(BindableDataSeries), typeof(ChartSeries), new PropertyMetadata(null));

        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            nameof(Stroke), typeof(Brush), typeof(ChartSeries), new PropertyMetadata(Brushes.SteelBlue));

        public BindableDataSeries DataSeries
        {
            get => (BindableDataSeries)GetValue(DataSeriesProperty);
            set => SetValue(DataSeriesProperty, value);
        }

        public Brush Stroke
        {
            get => (Brush)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        /// <summary>
        /// Whether the points are joined by a line.
        /// </summary>
        internal abstract bool JoinsPoints { get; }
    }

    /// <summary>
    /// Points joined by a line, in the order of the items.
    /// </summary>
    public class LineSeries : ChartSeries
    {
        internal override bool JoinsPoints => true;

        protected override Freezable CreateInstanceCore() => new LineSeries();
    }

    /// <summary>
    /// Single points.
    /// </summary>
    public class ScatterSeries : ChartSeries
    {
        internal override bool JoinsPoints => false;

        protected override Freezable CreateInstanceCore() => new ScatterSeries();
    }
}
