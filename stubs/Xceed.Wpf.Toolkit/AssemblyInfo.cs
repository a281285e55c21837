// Stand-in for Xceed.Wpf.Toolkit (not served on NuGet): the XAML namespace the program's XAML uses
// (xmlns:xctk="http://schemas.xceed.com/wpf/xaml/toolkit").
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
