// Stand-in for Xceed AvalonDock (not served on NuGet): the program imports the namespaces
// Xceed.Wpf.AvalonDock and Xceed.Wpf.AvalonDock.Controls but uses no type of them; these empty
// markers only make the namespaces exist.
namespace Xceed.Wpf.AvalonDock
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xceed.Wpf.AvalonDock.Controls
{
    internal static class NamespaceMarker
    {
    }
}
