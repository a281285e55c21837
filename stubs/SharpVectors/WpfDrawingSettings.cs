// Stand-in for SharpVectors.Renderers.Wpf (not served on NuGet): the drawing settings the program
// passes to the converter. The plain stand-in renderer keeps them but draws no text at all.
namespace SharpVectors.Renderers.Wpf
{
    public class WpfDrawingSettings
    {
        public bool TextAsGeometry { get; set; }

        public bool IncludeRuntime { get; set; }
    }
}
