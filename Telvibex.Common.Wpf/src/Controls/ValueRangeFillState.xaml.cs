/*
 * Turns an integer Value inside the Min to Max range into a pixel width for the fill and publishes
 * it as FilledValue through PropertyChanged. DataContext is set to the control itself, so its XAML
 * can bind to these members. The width is recalculated whenever Value changes and whenever the
 * control is resized. Min, Max, Space, FillBrush and the texts are plain properties with no change
 * notification, so changing Min or Max does not update FilledValue until Value or the size changes
 * again.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telvibex.Common.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for ValueRangeFillState.xaml
    /// </summary>
    public partial class ValueRangeFillState : UserControl, INotifyPropertyChanged
    {

        #region Constructors 

        public ValueRangeFillState()
        {
            InitializeComponent();
            // The width depends on MainGrid.ActualWidth, so each resize recomputes it.
            SizeChanged += (sender, args) => UpdateData();
            DataContext = this;
            // Space starts at 25, and nothing in this class reads it afterwards.
            Space = 25;
        }

        #endregion
        #region "Val" (Dependency)

        /// <summary>
        /// An int? with default null, so no fill width is computed until a value arrives.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
          DependencyProperty.Register(
              nameof(Value), typeof(int?), typeof(ValueRangeFillState), new PropertyMetadata(null,PropertyChangedCallback));

        /// <summary>
        /// Runs for every path that sets Value, including bindings that skip the CLR setter.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ValueRangeFillState)?.UpdateData();
        }

        #endregion

        private void UpdateData()
        {
            // A null Value leaves FilledValue at its previous width.
            if (!Value.HasValue) return;
            double mainGridWidth = MainGrid.ActualWidth;
            // The width is linear in Value. For example, a width of 200 with Min 0, Max 100 and
            // Value 25 gives 50. Values outside Min to Max are not clamped, so they give negative
            // widths or widths wider than the grid.
            double leftSideGridwidth = mainGridWidth * ((double)Value - Min) / (Max - Min);
            FilledValue = leftSideGridwidth;
        }

        #region Properties

        public Brush FillBrush
        {
            get { return _fillBrush; }
            set { _fillBrush = value; }
        }

        /// <summary>
        /// The only property here that raises PropertyChanged, which lets the view follow every
        /// recalculation.
        /// </summary>
        public double FilledValue
        {
            get { return _filledValue; }
            set
            {
                _filledValue = value;
                OnPropertyChanged(nameof(FilledValue));
            }
        }

        public double Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public double Min
        {
            get { return _min; }
            set { _min = value; }
        }

        public double Space
        {
            get { return _space; }
            set { _space = value; }
        }

        public string TextLeft
        {
            get { return _textLeft; }
            set { _textLeft = value; }
        }

        public string TextRight
        {
            get { return _textRight; }
            set { _textRight = value; }
        }

        public  int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set
            {
                SetValue(ValueProperty,value);
                // Setting Value from code runs UpdateData twice, once through the property
                // callback and once here. Both runs produce the same result.
                UpdateData();
            }
        }

        #endregion
        #region Fields

        private Brush _fillBrush;

        private double _filledValue;

        private double _max;

        private double _min;

        private double _space;

        private string _textLeft;

        private string _textRight;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion


    }
}
