// Stand-in for Microsoft.Xaml.Behaviors (not served on NuGet): the behavior base class the program's
// behaviors derive from, with only the members they use. No file of the program attaches a behavior
// to an element (no Interaction.Behaviors in XAML or code), so there is no attaching here and
// AssociatedObject stays null, as it is for any behavior not attached.
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// A behavior for elements of type T; its subclasses keep their settings in dependency properties.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
