// Stand-in for Xceed.Wpf.Toolkit.Primitives.InputBase (not served on NuGet): a text input whose
// TextProperty is the one a binding on the input's Text is made on.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit.Primitives
{
    public abstract class InputBase : TextBox
    {
        public static new readonly DependencyProperty TextProperty = TextBox.TextProperty;
    }
}
