// Stand-in for Xceed.Wpf.Toolkit.RangeSlider (not served on NuGet): a plain control made of two WPF
// sliders, one for LowerValue and one for HigherValue, sharing Minimum, Maximum and the tick and
// tool-tip settings. Both values stay within Minimum..Maximum (the sliders' own coercion) and
// LowerValue <= HigherValue: moving one past the other takes the other along.
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Xceed.Wpf.Toolkit
{
    public class RangeSlider : ContentControl
    {
        private readonly StackPanel _panel = new StackPanel { Orientation = Orientation.Vertical };
        private readonly Slider _lower = new Slider();
        private readonly Slider _higher = new Slider();

        public RangeSlider()
        {
            _panel.Children.Add(_lower);
            _panel.Children.Add(_higher);
            Content = _panel;
            Minimum = 0;
            Maximum = 100;
            HigherValue = 100;
            _lower.ValueChanged += (s, e) => _higher.Value = Math.Max(_higher.Value, _lower.Value);
            _higher.ValueChanged += (s, e) => _lower.Value = Math.Min(_lower.Value, _higher.Value);
        }

        public double Minimum
        {
            get => _lower.Minimum;
            set => _lower.Minimum = _higher.Minimum = value;
        }

        public double Maximum
        {
            get => _lower.Maximum;
            set => _lower.Maximum = _higher.Maximum = value;
        }

        public double LowerValue
        {
            get => _lower.Value;
            set => _lower.Value = value;
        }

        public double HigherValue
        {
            get => _higher.Value;
            set => _higher.Value = value;
        }

        public double TickFrequency
        {
            get => _lower.TickFrequency;
            set => _lower.TickFrequency = _higher.TickFrequency = value;
        }

        public TickPlacement TickPlacement
        {
            get => _lower.TickPlacement;
            set => _lower.TickPlacement = _higher.TickPlacement = value;
        }

        public AutoToolTipPlacement AutoToolTipPlacement
        {
            get => _lower.AutoToolTipPlacement;
            set => _lower.AutoToolTipPlacement = _higher.AutoToolTipPlacement = value;
        }

        public int AutoToolTipPrecision
        {
            get => _lower.AutoToolTipPrecision;
            set => _lower.AutoToolTipPrecision = _higher.AutoToolTipPrecision = value;
        }

        /// <summary>
        /// The sliders' direction; they are stacked across it.
        /// </summary>
        public Orientation Orientation
        {
            get => _lower.Orientation;
            set
            {
                _lower.Orientation = _higher.Orientation = value;
                _panel.Orientation = value == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical;
            }
        }
    }
}
