// Stand-in for Xceed.Wpf.Toolkit.MaterialTabControl / MaterialTabItem (not served on NuGet): the
// plain WPF tab control and tab item; the program only selects, shows and hides the tabs.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class MaterialTabControl : TabControl
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MaterialTabItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TabItem;
        }
    }

    public class MaterialTabItem : TabItem
    {
    }
}
