/*
 * Markup extension that returns Member unchanged after checking that Type has a runtime property
 * or field with exactly that name. It throws when Type is missing, when Member is empty or
 * contains a dot, or when neither a property nor a field matches, so a misspelled name fails while
 * the XAML loads.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

namespace Telvibex.Common.Wpf
{
  [ContentProperty("Member")]
  public class NameOfExtension : MarkupExtension
  {
    public string Member { get; set; }

    public Type Type { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (serviceProvider == null)
      {
        throw new ArgumentNullException("serviceProvider");
      }

      if (Type == null || string.IsNullOrEmpty(Member) || Member.Contains("."))
      {
        throw new ArgumentException("Syntax for x:NameOf is Type={x:Type [className]} Member=[propertyName]");
      }

      PropertyInfo property = Type.GetRuntimeProperties().FirstOrDefault(pi => pi.Name == Member);
      FieldInfo field = Type.GetRuntimeFields().FirstOrDefault(fi => fi.Name == Member);
      if (property == null && field == null)
      {
        throw new ArgumentException(string.Format("No property or field found for {0} in {1}", Member, Type));
      }

      return Member;
    }
  }
}
