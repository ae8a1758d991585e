// Stand-in for the layout model of Xceed AvalonDock (Xceed.Wpf.AvalonDock.Layout), which no registry here serves.
// Written from the callers in 074 (KontenControl.xaml, KontenControl, KontoControl, KontoDisplayModel): only the types
// and members they use. A document is one piece of content hosted by the DockingManager stand-in; it never floats.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock")]
[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/avalondock", "Xceed.Wpf.AvalonDock.Layout")]

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>Hosted content (the view model the document shows).</summary>
    public abstract class LayoutContent : INotifyPropertyChanged
    {
        private object _content;
        private bool _isFloating;

        public event PropertyChangedEventHandler PropertyChanged;

        public object Content
        {
            get => _content;
            set { _content = value; OnPropertyChanged(); }
        }

        /// <summary>Always false here unless a caller sets it: the stand-in hosts every document in its tab strip.</summary>
        public bool IsFloating
        {
            get => _isFloating;
            set { _isFloating = value; OnPropertyChanged(); }
        }

        /// <summary>Puts a floating document back into the tab strip.</summary>
        public void Dock()
        {
            IsFloating = false;
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class LayoutDocument : LayoutContent
    {
    }

    /// <summary>Layout tree elements the XAML declares; the stand-in keeps them only as the declared structure.</summary>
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

    [ContentProperty(nameof(Children))]
    public class LayoutDocumentPane
    {
        public Collection<LayoutContent> Children { get; } = new Collection<LayoutContent>();
    }
}
