/*
 * Wraps an inner RangeSlider and its text blocks. Nullable dependency properties (Minimum,
 * Maximum, LowerValue, HigherValue) and TickFrequency and Unit are pushed into the inner slider or
 * the labels by change callbacks. These callbacks ignore null, so clearing a property leaves the
 * last value shown. Tooltip, orientation and tick placement properties read and write the inner
 * slider directly. LimitValuesCanChange, IsSnapToTickEnabled and SliderWidth are plain fields that
 * raise PropertyChanged through SetField. Clicking the end images widens the inner range by one
 * TickFrequency.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Interaktionslogik für MyRangeSlider.xaml
    /// </summary>
    public partial class MyRangeSlider : UserControl, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Only stored and announced through PropertyChanged; nothing in this class reads it.
        /// </summary>
        private bool _limitValuesCanChange;
        private double _sliderWidth;
        private bool _isSnapToTickEnabled;

        #endregion

        #region Constructors 

        public MyRangeSlider()
        {
            InitializeComponent();

            // The default is false, so this assignment raises PropertyChanged once during
            // construction.
            LimitValuesCanChange = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Goes straight to the inner slider and raises no change notification.
        /// </summary>
        public AutoToolTipPlacement AutoToolTipPlacement
        {
            get { return RangeSlider.AutoToolTipPlacement; }
            set { RangeSlider.AutoToolTipPlacement = value; }
        }


        public int AutoToolTipPrecision
        {
            get { return RangeSlider.AutoToolTipPrecision; }
            set { RangeSlider.AutoToolTipPrecision = value; }
        }

        /// <summary>
        /// Defaults to 0.0. Because a default value does not trigger the callback, the inner slider
        /// keeps its own HigherValue until this property is set.
        /// </summary>
        public double? HigherValue
        {
            get { return (double?) GetValue(HigherValueProperty); }
            set { SetValue(HigherValueProperty, value); }
        }

        public bool LimitValuesCanChange
        {
            get { return _limitValuesCanChange; }
            // SetField raises PropertyChanged only when the value actually changes.
            set { SetField(ref _limitValuesCanChange, value); }
        }

        public bool IsSnapToTickEnabled
        {
            get { return _isSnapToTickEnabled; }
            set { SetField(ref _isSnapToTickEnabled, value); }
        }

        public double? LowerValue
        {
            get { return (double?) GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        public double? Maximum
        {
            get { return (double?) GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double? Minimum
        {
            get { return (double?) GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Unlike SetField, this raises PropertyChanged on every set, even when the value is the
        /// same.
        /// </summary>
        public Orientation Orientation
        {
            get { return RangeSlider.Orientation; }
            set
            {
                RangeSlider.Orientation = value;
                OnPropertyChanged("Orientation");
            }
        }

        public double SliderWidth
        {
            get { return _sliderWidth; }
            set { SetField(ref _sliderWidth, value); }
        }

        /// <summary>
        /// A non-nullable double with default 0.0, which is also the step used by DecrementMinimum
        /// and IncrementMaximum.
        /// </summary>
        public double TickFrequency
        {
            get { return (double) GetValue(TickFrequencyProperty); }
            set { SetValue(TickFrequencyProperty, value); }
        }

        public TickPlacement TickPlacement
        {
            get { return RangeSlider.TickPlacement; }
            set { RangeSlider.TickPlacement = value; }
        }

        public string Unit
        {
            get { return (string) GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        /// <summary>
        /// This has no change callback, so labels already formatted keep their text until their own
        /// value changes again.
        /// </summary>
        public string ValueFormat
        {
            get { return (string) GetValue(ValueFormatProperty); }
            set { SetValue(ValueFormatProperty, value); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Lowers only the inner slider's Minimum. For example, 0 with TickFrequency 5 becomes -5.
        /// This control's Minimum property keeps its old value, so a later Minimum set overrides
        /// the result. A TickFrequency of 0 changes nothing.
        /// </summary>
        public void DecrementMinimum()
        {
            RangeSlider.Minimum = RangeSlider.Minimum - RangeSlider.TickFrequency;
            TextBlockMinimum.Text = FormatBigValue(RangeSlider.Minimum);
        }

        /// <summary>
        /// Same pattern as DecrementMinimum. For example, Maximum 100 with step 5 becomes 105, and
        /// the label is reformatted.
        /// </summary>
        public void IncrementMaximum()
        {
            RangeSlider.Maximum = RangeSlider.Maximum + RangeSlider.TickFrequency;
            TextBlockMaximum.Text = FormatBigValue(RangeSlider.Maximum);
        }

        #endregion

        #region Protected Methods

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
        }

        #endregion

        #region Private Methods

        private static void HigherValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null is ignored, so the unboxing cast below always receives a double.
            if (e.NewValue == null) return;

            var rangeSlider = d as MyRangeSlider;
            var doubleValue = (double) e.NewValue;

            if (rangeSlider != null)
            {
                // The inner slider and its label are updated together, so the text matches the
                // value that was pushed.
                rangeSlider.RangeSlider.HigherValue = doubleValue;
                rangeSlider.TextBlockHigherValue.Text = rangeSlider.FormatBigValue(doubleValue);
            }
        }

        private static void LowerValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;

            var rangeSlider = d as MyRangeSlider;
            var doubleValue = (double) e.NewValue;

            if (rangeSlider != null)
            {
                rangeSlider.RangeSlider.LowerValue = doubleValue;
                rangeSlider.TextBlockLowerValue.Text = rangeSlider.FormatBigValue(doubleValue);
            }
        }

        /// <summary>
        /// Runs only after a non-null Maximum is set, because the null default never triggers it.
        /// </summary>
        private static void MaximumChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;

            var rangeSlider = d as MyRangeSlider;
            if (rangeSlider != null)
            {
                rangeSlider.RangeSlider.Maximum = (double) e.NewValue;
                rangeSlider.TextBlockMaximum.Text = rangeSlider.FormatBigValue((double) e.NewValue);
            }
        }

        private static void MinimumChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;

            var rangeSlider = d as MyRangeSlider;
            if (rangeSlider != null)
            {
                rangeSlider.RangeSlider.Minimum = (double) e.NewValue;
                rangeSlider.TextBlockMinimum.Text = rangeSlider.FormatBigValue((double) e.NewValue);
            }
        }

        private static void TickFrequencyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;

            var rangeSlider = d as MyRangeSlider;
            if (rangeSlider != null)
            {
                rangeSlider.RangeSlider.TickFrequency = (double) e.NewValue;
            }
        }

        /// <summary>
        /// A null Unit is skipped, so the label keeps its earlier text.
        /// </summary>
        private static void UnitChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;

            var rangeSlider = d as MyRangeSlider;
            if (rangeSlider != null)
            {
                rangeSlider.TextBlockUnit.Text = (string) e.NewValue;
            }
        }

        /// <summary>
        /// Magnitudes above 10,000,000 switch to "E" scientific notation, for example 12345678
        /// becomes about 1.234568E+007 in the current culture. Smaller values use ValueFormat, and
        /// a null ValueFormat gives the general format, for example 2.5 becomes "2.5".
        /// </summary>
        private string FormatBigValue(double value)
        {
            if (Math.Abs(value) > 10000000) return value.ToString("E");
            return value.ToString(ValueFormat);
        }

        /// <summary>
        /// Restores the arrow cursor when the pointer leaves either end image.
        /// </summary>
        private void Image_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void LeftImage_OnMouseEnter(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.ScrollW;
        }

        /// <summary>
        /// Each click on the maximum image adds one TickFrequency to the inner slider's Maximum.
        /// </summary>
        private void Maximum_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IncrementMaximum();
        }

        private void Minimum_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DecrementMinimum();
        }

        private void RightImage_OnMouseEnter(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.ScrollE;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Checks if a property already matches a desired value.  Sets the property and
        /// notifies listeners only when necessary.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="field">Reference to a property with both getter and setter.</param>
        /// <param name="value">Desired value for the property.</param>
        /// <param name="propertyName">Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers that
        /// support CallerMemberName.</param>
        /// <returns>True if the value was changed, false if the existing value matched the
        /// desired value.</returns>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the default comparer for T. An equal value returns false and raises no event.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Defaults to null, so MinimumChangedCallback does not run until a value is supplied.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(
                nameof(Minimum), typeof(double?), typeof(MyRangeSlider), new PropertyMetadata(null, MinimumChangedCallback));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(
                nameof(Maximum), typeof(double?), typeof(MyRangeSlider), new PropertyMetadata(null, MaximumChangedCallback));

        /// <summary>
        /// A default of 0.0 does not call LowerValueChangedCallback, so the inner slider and label
        /// keep their XAML values until this property is set.
        /// </summary>
        public static readonly DependencyProperty LowerValueProperty =
            DependencyProperty.Register(
                nameof(LowerValue), typeof(double?), typeof(MyRangeSlider), new PropertyMetadata(0.0, LowerValueChangedCallback));

        public static readonly DependencyProperty HigherValueProperty =
            DependencyProperty.Register(
                nameof(HigherValue), typeof(double?), typeof(MyRangeSlider), new PropertyMetadata(0.0, HigherValueChangedCallback));

        public static readonly DependencyProperty TickFrequencyProperty =
            DependencyProperty.Register(
                nameof(TickFrequency), typeof(double), typeof(MyRangeSlider), new PropertyMetadata(0.0, TickFrequencyChangedCallback));

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register(
                nameof(Unit), typeof(string), typeof(MyRangeSlider), new PropertyMetadata(null, UnitChangedCallback));

        public static readonly DependencyProperty ValueFormatProperty =
            DependencyProperty.Register(
                nameof(ValueFormat), typeof(string), typeof(MyRangeSlider), new PropertyMetadata(null));

        #endregion
    }
}
