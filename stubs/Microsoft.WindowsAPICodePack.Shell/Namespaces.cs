// Stand-in for Windows API Code Pack, Shell (not served on NuGet): the program imports the
// namespace Microsoft.WindowsAPICodePack.Shell but uses no type of it; this empty marker only
// makes the namespace exist.
namespace Microsoft.WindowsAPICodePack.Shell
{
    internal static class NamespaceMarker
    {
    }
}
