// Stand-in for PresentationControls (not served on NuGet): the program imports the namespace
// PresentationControls but uses no type of it; this empty marker only makes the namespace exist.
namespace PresentationControls
{
    internal static class NamespaceMarker
    {
    }
}
