// Stand-in for SharpVectors.Renderers.Wpf (not served on NuGet): the drawing settings the program
// passes to the converter. The plain stand-in renderer draws no text at all, so it does not use them.
namespace SharpVectors.Renderers.Wpf
{
    public class WpfDrawingSettings
    {
        public bool TextAsGeometry { get; set; }

        public bool IncludeRuntime { get; set; }
    }
}
