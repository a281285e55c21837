/*
 * Reports whether the property named in a change event has a public setter. It returns null for a
 * null sender, an empty name or an unknown property, and false for read-only or non-public
 * setters.
 */
using System.ComponentModel;
using System.Reflection;

namespace Telvibex.Common.Wpf.Helper;

public abstract class PropertyChangedHelper
{
    public static bool? PropertyHasPublicSetter(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is null || string.IsNullOrEmpty(e.PropertyName))
            return null;

        PropertyInfo? property = sender.GetType().GetProperty(e.PropertyName!);

        if (property is null)
            return null;

        return property.SetMethod?.IsPublic ?? false;
    }
}
