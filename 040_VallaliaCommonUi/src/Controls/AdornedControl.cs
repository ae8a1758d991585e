using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Shows <see cref="AdornerContent"/> in the adorner layer over this control while
    /// <see cref="IsAdornerVisible"/> is true.
    /// </summary>
    public class AdornedControl : ContentControl
    {
        public static readonly DependencyProperty IsAdornerVisibleProperty = DependencyProperty.Register(
            "IsAdornerVisible", typeof(bool), typeof(AdornedControl), new FrameworkPropertyMetadata(false, (o, _) => ((AdornedControl)o).UpdateAdorner()));

        public static readonly DependencyProperty AdornerContentProperty = DependencyProperty.Register(
            "AdornerContent", typeof(FrameworkElement), typeof(AdornedControl), new FrameworkPropertyMetadata(null, (o, _) => ((AdornedControl)o).ResetAdorner()));

        private ContentAdorner _adorner;

        public AdornedControl()
        {
            Loaded += (_, _) => UpdateAdorner();
            Unloaded += (_, _) => RemoveAdorner();
        }

        public bool IsAdornerVisible
        {
            get => (bool)GetValue(IsAdornerVisibleProperty);
            set => SetValue(IsAdornerVisibleProperty, value);
        }

        public FrameworkElement AdornerContent
        {
            get => (FrameworkElement)GetValue(AdornerContentProperty);
            set => SetValue(AdornerContentProperty, value);
        }

        private void ResetAdorner()
        {
            RemoveAdorner();
            UpdateAdorner();
        }

        private void UpdateAdorner()
        {
            if (!IsAdornerVisible || AdornerContent == null)
            {
                RemoveAdorner();
                return;
            }

            if (_adorner != null)
            {
                return;
            }

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer == null)
            {
                // Not in a tree with an adorner layer yet; Loaded tries again.
                return;
            }

            _adorner = new ContentAdorner(this, AdornerContent);
            layer.Add(_adorner);
        }

        private void RemoveAdorner()
        {
            if (_adorner == null)
            {
                return;
            }

            AdornerLayer.GetAdornerLayer(this)?.Remove(_adorner);
            _adorner.DisconnectChild();
            _adorner = null;
        }

        private sealed class ContentAdorner : Adorner
        {
            private FrameworkElement _child;

            public ContentAdorner(UIElement adornedElement, FrameworkElement child) : base(adornedElement)
            {
                _child = child;
                AddLogicalChild(child);
                AddVisualChild(child);
            }

            protected override int VisualChildrenCount => _child == null ? 0 : 1;

            protected override IEnumerator LogicalChildren => new[] { _child }.GetEnumerator();

            protected override Visual GetVisualChild(int index) => _child;

            protected override Size MeasureOverride(Size constraint)
            {
                _child.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                _child.Arrange(new Rect(finalSize));
                return finalSize;
            }

            public void DisconnectChild()
            {
                RemoveLogicalChild(_child);
                RemoveVisualChild(_child);
                _child = null;
            }
        }
    }
}
