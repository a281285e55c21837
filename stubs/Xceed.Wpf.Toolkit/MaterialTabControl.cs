// Stand-in for Xceed.Wpf.Toolkit.MaterialTabControl / MaterialTabItem (not served on NuGet): the
// plain WPF tab control and tab item; the program only selects, shows and hides the tabs.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class MaterialTabControl : TabControl
    {
    }

    public class MaterialTabItem : TabItem
    {
    }
}
