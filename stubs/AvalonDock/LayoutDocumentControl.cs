// Stand-in for Xceed AvalonDock's document control (see DockingManager.cs): the element that shows a
// LayoutDocument, which is its DataContext.
using System.Windows.Controls;

namespace Xceed.Wpf.AvalonDock.Controls
{
    public class LayoutDocumentControl : Control
    {
    }
}
