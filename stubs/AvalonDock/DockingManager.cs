// Stand-in for Xceed AvalonDock's DockingManager and LayoutDocumentControl (Xceed.Wpf.AvalonDock, .Controls), which no
// registry here serves. Written from the callers in 074 (KontenControl.xaml/.cs, KontoControl): plain WPF. Each item of
// DocumentsSource is shown on a tab; the tab's LayoutDocumentControl has the LayoutDocument as DataContext and the item
// as Content (so the item's DataTemplate draws it). The tab's close button raises DocumentClosing (cancellable), removes
// the item from the source list and raises DocumentClosed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    public class DocumentClosingEventArgs : CancelEventArgs
    {
        public DocumentClosingEventArgs(LayoutDocument document)
        {
            Document = document;
        }

        public LayoutDocument Document { get; }
    }

    public class DocumentClosedEventArgs : EventArgs
    {
        public DocumentClosedEventArgs(LayoutDocument document)
        {
            Document = document;
        }

        public LayoutDocument Document { get; }
    }

    [ContentProperty(nameof(Layout))]
    public class DockingManager : ContentControl
    {
        public static readonly DependencyProperty DocumentsSourceProperty = DependencyProperty.Register(
            nameof(DocumentsSource), typeof(IEnumerable), typeof(DockingManager),
            new PropertyMetadata(null, (d, e) => ((DockingManager)d).OnDocumentsSourceChanged(e.OldValue as IEnumerable, e.NewValue as IEnumerable)));

        private readonly TabControl _tabs = new TabControl();
        private readonly Dictionary<object, LayoutDocument> _documents = new Dictionary<object, LayoutDocument>();

        public DockingManager()
        {
            base.Content = _tabs;
        }

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        public LayoutRoot Layout { get; set; }

        public IEnumerable DocumentsSource
        {
            get => (IEnumerable)GetValue(DocumentsSourceProperty);
            set => SetValue(DocumentsSourceProperty, value);
        }

        /// <summary>Closes one document as the tab's close button does; false when a DocumentClosing handler cancels.</summary>
        public bool CloseDocument(LayoutDocument document)
        {
            var closing = new DocumentClosingEventArgs(document);
            DocumentClosing?.Invoke(this, closing);
            if (closing.Cancel)
                return false;
            if (DocumentsSource is IList list && !list.IsReadOnly)
                list.Remove(document.Content);
            else
                Rebuild(null);
            DocumentClosed?.Invoke(this, new DocumentClosedEventArgs(document));
            return true;
        }

        private void OnDocumentsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldNotify)
                oldNotify.CollectionChanged -= SourceCollectionChanged;
            if (newSource is INotifyCollectionChanged newNotify)
                newNotify.CollectionChanged += SourceCollectionChanged;
            Rebuild(null);
        }

        private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild(e.Action == NotifyCollectionChangedAction.Add && e.NewItems?.Count > 0 ? e.NewItems[0] : null);
        }

        private void Rebuild(object select)
        {
            object selected = select ?? (_tabs.SelectedItem as TabItem)?.Tag;
            _tabs.Items.Clear();
            var kept = new Dictionary<object, LayoutDocument>();
            if (DocumentsSource != null)
            {
                foreach (object item in DocumentsSource)
                {
                    if (item == null || kept.ContainsKey(item))
                        continue;
                    if (!_documents.TryGetValue(item, out LayoutDocument document))
                        document = new LayoutDocument { Content = item };
                    kept[item] = document;
                    _tabs.Items.Add(CreateTab(document));
                }
            }
            _documents.Clear();
            foreach (var pair in kept)
                _documents[pair.Key] = pair.Value;
            foreach (TabItem tab in _tabs.Items)
            {
                if (Equals(tab.Tag, selected))
                    _tabs.SelectedItem = tab;
            }
            if (_tabs.SelectedItem == null && _tabs.Items.Count > 0)
                _tabs.SelectedIndex = 0;
        }

        private TabItem CreateTab(LayoutDocument document)
        {
            var close = new Button { Content = "x", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
            close.Click += (sender, args) => CloseDocument(document);
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new TextBlock { Text = Convert.ToString(document.Content) });
            header.Children.Add(close);
            return new TabItem
            {
                Tag = document.Content,
                Header = header,
                Content = new LayoutDocumentControl { DataContext = document, Content = document.Content },
            };
        }
    }
}

namespace Xceed.Wpf.AvalonDock.Controls
{
    /// <summary>The element that hosts one document; its DataContext is the LayoutDocument.</summary>
    public class LayoutDocumentControl : ContentControl
    {
    }
}
