using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Vallalia.Core.UI.Controls.CustomControls;

/// <summary>
/// Shows a dialog embedded in a window: while visible, an adorner in the window's adorner layer covers
/// the content with a tinted area that takes the clicks, and shows the dialog centred on it.
/// </summary>
public class OverlayAdornerControl
{
    private readonly AdornerLayer _adornerLayer;
    private readonly OverlayAdorner _adorner;
    private bool _isAdornerVisible;

    public OverlayAdornerControl(FrameworkElement adornerContent, AdornerLayer adornerLayer)
    {
        AdornerContent = adornerContent;
        _adornerLayer = adornerLayer;

        // The layer belongs to an AdornerDecorator whose child is the content to cover.
        UIElement adorned = (VisualTreeHelper.GetParent(adornerLayer) as AdornerDecorator)?.Child ?? adornerLayer;
        _adorner = new OverlayAdorner(adorned, this);
    }

    /// <summary>
    /// The embedded dialog.
    /// </summary>
    public FrameworkElement AdornerContent { get; }

    /// <summary>
    /// Opacity of the area that covers the window content.
    /// </summary>
    public double OpacityAreaToLock { get; set; } = 0.5;

    /// <summary>
    /// Colour of the area that covers the window content.
    /// </summary>
    public Color BackgroundAreaToLock { get; set; } = Colors.Gray;

    /// <summary>
    /// Shows or removes the overlay.
    /// </summary>
    public bool IsAdornerVisible
    {
        get => _isAdornerVisible;
        set
        {
            if (_isAdornerVisible == value)
                return;
            _isAdornerVisible = value;
            if (value)
            {
                _adorner.Refresh();
                _adornerLayer.Add(_adorner);
                AdornerContent.Focus();
            }
            else
            {
                _adornerLayer.Remove(_adorner);
            }
        }
    }

    private sealed class OverlayAdorner : Adorner
    {
        private readonly OverlayAdornerControl _owner;
        private readonly Grid _root = new Grid();
        private readonly Rectangle _lockArea = new Rectangle();

        public OverlayAdorner(UIElement adornedElement, OverlayAdornerControl owner) : base(adornedElement)
        {
            _owner = owner;
            _root.Children.Add(_lockArea);
            AddVisualChild(_root);
        }

        public void Refresh()
        {
            _lockArea.Fill = new SolidColorBrush(_owner.BackgroundAreaToLock) { Opacity = _owner.OpacityAreaToLock };
            if (!_root.Children.Contains(_owner.AdornerContent))
            {
                (VisualTreeHelper.GetParent(_owner.AdornerContent) as Panel)?.Children.Remove(_owner.AdornerContent);
                _root.Children.Add(_owner.AdornerContent);
            }
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _root;

        protected override Size MeasureOverride(Size constraint)
        {
            _root.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _root.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
