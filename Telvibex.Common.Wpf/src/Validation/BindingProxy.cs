/*
 * Holds one arbitrary object in the bindable Value property. As a Freezable it can be declared in
 * resources and still take part in bindings.
 */
using System.Windows;

namespace Telvibex.Common.Wpf.Validation
{
  public class BindingProxy : Freezable
  {
    // Using a DependencyProperty as the backing store for Value.
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register("Value", typeof(object), typeof(BindingProxy), new PropertyMetadata(null));

    public object Value
    {
      get => GetValue(ValueProperty);
      set => SetValue(ValueProperty, value);
    }

    protected override Freezable CreateInstanceCore() => new BindingProxy();
  }
}
