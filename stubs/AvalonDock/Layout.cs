// Stand-in for the layout model of Xceed AvalonDock (see DockingManager.cs): a document holds its content and
// is docked or floating; root, panel and pane only carry the layout that the XAML pages declare.
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public abstract class LayoutContent
    {
        public object Content { get; set; }

        public string Title { get; set; }

        public bool IsFloating { get; protected set; }
    }

    public class LayoutDocument : LayoutContent
    {
        /// <summary>Puts a floating document back into its pane.</summary>
        public void Dock()
        {
            IsFloating = false;
        }
    }

    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot
    {
        public LayoutPanel RootPanel { get; set; }
    }

    [ContentProperty(nameof(Children))]
    public class LayoutPanel
    {
        public Collection<object> Children { get; } = new Collection<object>();
    }

    public class LayoutDocumentPane
    {
    }
}
