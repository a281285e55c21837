// Stand-in for Xceed.Wpf.Toolkit.RangeSlider (not served on NuGet): a plain control made of two WPF
// sliders, one for LowerValue and one for HigherValue, sharing Minimum, Maximum and the tick and
// tool-tip settings. Both values stay within Minimum..Maximum and LowerValue <= HigherValue.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Xceed.Wpf.Toolkit
{
    public class RangeSlider : Control
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            nameof(Minimum), typeof(double), typeof(RangeSlider), new PropertyMetadata(0d, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            nameof(Maximum), typeof(double), typeof(RangeSlider), new PropertyMetadata(100d, OnRangeChanged));

        public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register(
            nameof(LowerValue), typeof(double), typeof(RangeSlider),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRangeChanged, CoerceLowerValue));

        public static readonly DependencyProperty HigherValueProperty = DependencyProperty.Register(
            nameof(HigherValue), typeof(double), typeof(RangeSlider),
            new FrameworkPropertyMetadata(100d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnRangeChanged, CoerceHigherValue));

        public static readonly DependencyProperty TickFrequencyProperty = DependencyProperty.Register(
            nameof(TickFrequency), typeof(double), typeof(RangeSlider), new PropertyMetadata(0d));

        public static readonly DependencyProperty TickPlacementProperty = DependencyProperty.Register(
            nameof(TickPlacement), typeof(TickPlacement), typeof(RangeSlider), new PropertyMetadata(TickPlacement.None));

        public static readonly DependencyProperty AutoToolTipPlacementProperty = DependencyProperty.Register(
            nameof(AutoToolTipPlacement), typeof(AutoToolTipPlacement), typeof(RangeSlider), new PropertyMetadata(AutoToolTipPlacement.None));

        public static readonly DependencyProperty AutoToolTipPrecisionProperty = DependencyProperty.Register(
            nameof(AutoToolTipPrecision), typeof(int), typeof(RangeSlider), new PropertyMetadata(0));

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            nameof(Orientation), typeof(Orientation), typeof(RangeSlider), new PropertyMetadata(Orientation.Horizontal));

        public RangeSlider()
        {
            Template = CreateTemplate();
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double LowerValue
        {
            get => (double)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public double HigherValue
        {
            get => (double)GetValue(HigherValueProperty);
            set => SetValue(HigherValueProperty, value);
        }

        public double TickFrequency
        {
            get => (double)GetValue(TickFrequencyProperty);
            set => SetValue(TickFrequencyProperty, value);
        }

        public TickPlacement TickPlacement
        {
            get => (TickPlacement)GetValue(TickPlacementProperty);
            set => SetValue(TickPlacementProperty, value);
        }

        public AutoToolTipPlacement AutoToolTipPlacement
        {
            get => (AutoToolTipPlacement)GetValue(AutoToolTipPlacementProperty);
            set => SetValue(AutoToolTipPlacementProperty, value);
        }

        public int AutoToolTipPrecision
        {
            get => (int)GetValue(AutoToolTipPrecisionProperty);
            set => SetValue(AutoToolTipPrecisionProperty, value);
        }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        private static double Clamp(RangeSlider slider, double value)
        {
            return Math.Max(slider.Minimum, Math.Min(slider.Maximum, value));
        }

        private static object CoerceLowerValue(DependencyObject d, object baseValue)
        {
            var slider = (RangeSlider)d;
            return Math.Min(Clamp(slider, (double)baseValue), slider.HigherValue);
        }

        private static object CoerceHigherValue(DependencyObject d, object baseValue)
        {
            var slider = (RangeSlider)d;
            return Math.Max(Clamp(slider, (double)baseValue), slider.LowerValue);
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(LowerValueProperty);
            d.CoerceValue(HigherValueProperty);
        }

        /// <summary>
        /// Two sliders stacked across the slider direction, each bound to the control's settings.
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetBinding(StackPanel.OrientationProperty, new Binding(nameof(Orientation))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new CrossOrientationConverter()
            });
            panel.AppendChild(CreateSlider(nameof(LowerValue)));
            panel.AppendChild(CreateSlider(nameof(HigherValue)));
            return new ControlTemplate(typeof(RangeSlider)) { VisualTree = panel };
        }

        private static FrameworkElementFactory CreateSlider(string valuePath)
        {
            var slider = new FrameworkElementFactory(typeof(Slider));
            Bind(slider, RangeBase.MinimumProperty, nameof(Minimum));
            Bind(slider, RangeBase.MaximumProperty, nameof(Maximum));
            Bind(slider, Slider.TickFrequencyProperty, nameof(TickFrequency));
            Bind(slider, Slider.TickPlacementProperty, nameof(TickPlacement));
            Bind(slider, Slider.AutoToolTipPlacementProperty, nameof(AutoToolTipPlacement));
            Bind(slider, Slider.AutoToolTipPrecisionProperty, nameof(AutoToolTipPrecision));
            Bind(slider, Slider.OrientationProperty, nameof(Orientation));
            slider.SetBinding(RangeBase.ValueProperty, new Binding(valuePath)
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay
            });
            return slider;
        }

        private static void Bind(FrameworkElementFactory factory, DependencyProperty property, string path)
        {
            factory.SetBinding(property, new Binding(path) { RelativeSource = RelativeSource.TemplatedParent });
        }

        private sealed class CrossOrientationConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
