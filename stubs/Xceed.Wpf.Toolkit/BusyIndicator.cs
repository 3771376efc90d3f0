// Stand-in for Extended.Wpf.Toolkit's BusyIndicator (the package is not served by NuGet here).
// It maps the toolkit's XAML namespace and shows its content like a plain ContentControl.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A content control that shows its content; no busy overlay.
    /// </summary>
    public class BusyIndicator : ContentControl
    {
    }
}
