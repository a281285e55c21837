using System.Windows;

namespace Telvibex.Common.Wpf.Validation
{
  /// <summary>
  /// Holds bindable bounds and a condition string for checking double values. Both bounds default
  /// to null. Condition is stored here without parsing.
  /// </summary>
  public class ComparisonDoubleValue : DependencyObject
  {
    // Using a DependencyProperty as the backing store for MaxValue.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty MaxValueProperty =
        DependencyProperty.Register("MaxValue", typeof(double?), typeof(ComparisonDoubleValue), new PropertyMetadata(null));
    // Using a DependencyProperty as the backing store for MinValue.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty MinValueProperty =
        DependencyProperty.Register("MinValue", typeof(double?), typeof(ComparisonDoubleValue), new PropertyMetadata(null));
    // Using a DependencyProperty as the backing store for ConditionProperty.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty ConditionProperty =
        DependencyProperty.Register("Condition", typeof(string), typeof(ComparisonDoubleValue), new PropertyMetadata(null));

    /// <summary>
    /// Being nullable, the bound can be left unset or bound to a source that yields null.
    /// </summary>
    public double? MaxValue
    {
      get => (double?)this.GetValue(MaxValueProperty);
      set => SetValue(MaxValueProperty, value);
    }

    public double? MinValue
    {
      get => (double?)this.GetValue(MinValueProperty);
      set => SetValue(MinValueProperty, value);
    }

    public string Condition
    {
      get => (string)this.GetValue(ConditionProperty);
      set => SetValue(ConditionProperty, value);
    }
  }
}
