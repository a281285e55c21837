using System.Windows;

namespace Telvibex.Common.Wpf.Validation
{
  /// <summary>
  /// Integer counterpart of ComparisonDoubleValue. The bounds are int? and default to null, and
  /// Condition is kept as given, without parsing.
  /// </summary>
  public class ComparisonIntValue : DependencyObject
  {
    // Using a DependencyProperty as the backing store for MaxValueProperty.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty MaxValueProperty =
        DependencyProperty.Register("MaxValue", typeof(int?), typeof(ComparisonIntValue), new PropertyMetadata(null));
    // Using a DependencyProperty as the backing store for MinValue.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty MinValueProperty =
        DependencyProperty.Register("MinValue", typeof(int?), typeof(ComparisonIntValue), new PropertyMetadata(null));
    // Using a DependencyProperty as the backing store for Condition.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty ConditionProperty =
        DependencyProperty.Register("Condition", typeof(string), typeof(ComparisonIntValue), new PropertyMetadata(null));

    /// <summary>
    /// Being nullable, the bound can be left unset or bound to a source that yields null.
    /// </summary>
    public int? MaxValue
    {
      get => (int?)GetValue(MaxValueProperty);
      set => SetValue(MaxValueProperty, value);
    }

    public int? MinValue
    {
      get => (int?)GetValue(MinValueProperty);
      set => SetValue(MinValueProperty, value);
    }
    public string Condition
    {
      get => (string)GetValue(ConditionProperty);
      set => SetValue(ConditionProperty, value);
    }
  }
}
