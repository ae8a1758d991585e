/*
 * Adorner that marks fields while a window is in highlighting mode. When turned on,
 * IsHighlightVisible attaches one HighlightAdorner to each matching element of a WindowBaseExt
 * that has an adorner layer, and when turned off it removes them. OnRender draws only while the
 * owning window's IsHighlighting value is true. It then draws a bottom bar for the FocusHandler
 * Enter-key settings and small badges for a tooltip and for help. Both glyphs are shared static
 * FormattedText instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using Window = System.Windows.Window;

namespace Vallalia.Common.Ui.Controls
{
    internal sealed class HighlightAdorner : Adorner
    {
        /// <summary>
        /// Pack URI to the font folder embedded in this assembly's resources, used for both badge
        /// glyphs.
        /// </summary>
        private static readonly Uri FontAwesomeBaseUri = new Uri("pack://application:,,,/vallalia.common.ui;Component/Resources/Fonts/");
        private static readonly FormattedText TooltipText = new FormattedText("\uf075", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface(new FontFamily(FontAwesomeBaseUri, "#FontAwesome"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), 8, Main.VallaliaSelForegroundBrush, null, TextFormattingMode.Ideal, 1.0);
        private static readonly FormattedText HelpText = new FormattedText("\uf059", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface(new FontFamily(FontAwesomeBaseUri, "#FontAwesome"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), 8, Main.VallaliaSelForegroundBrush, null, TextFormattingMode.Ideal, 1.0);

        public HighlightAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (!AdornedElement.IsVisible) return;

            var window = AdornedElement.TryFindParent<Window>();
            // A missing window, or a value that isn't true, ends rendering here.
            var highlighting = window?.GetValue(WindowBaseExt.IsHighlightingProperty) as bool?;
            if (highlighting != true)
                return;

            var control = AdornedElement as FrameworkElement;
            if (control == null)
                return;
            var adornedElementRect = new Size(control.ActualWidth, control.ActualHeight);
            // A zero width or height means there is nothing laid out to mark.
            if (Math.Abs(adornedElementRect.Width) < double.Epsilon || Math.Abs(adornedElementRect.Height) < double.Epsilon) return;
            // FieldJumpOnEnter wins over FocusNextOnEnter. Either draws a 4-pixel bar inset 2
            // pixels from the sides and bottom, so a 100x24 field gets a bar at (2,18) sized 96x4.
            if ((bool)AdornedElement.GetValue(FocusHandler.FieldJumpOnEnterProperty))
            {
                var brush = new SolidColorBrush(System.Windows.Media.Colors.GreenYellow) { Opacity = 0.8 };
                var pen = new Pen(brush, 1);
                drawingContext.DrawRectangle(brush, pen, new Rect(new Point(2, adornedElementRect.Height - 6), new Size(adornedElementRect.Width - 4, 4)));
            }
            else if ((bool)AdornedElement.GetValue(FocusHandler.FocusNextOnEnterProperty))
            {
                var brush = new SolidColorBrush(System.Windows.Media.Colors.Yellow) { Opacity = 0.8 };
                var pen = new Pen(brush, 1);
                drawingContext.DrawRectangle(brush, pen, new Rect(new Point(2, adornedElementRect.Height - 6), new Size(adornedElementRect.Width - 4, 4)));
            }
            var offset = 0;
            var isLeftAligned = IsLeftAligned(AdornedElement);
            // The tooltip badge needs a non-blank string tooltip and an element not inside an
            // AdornedElementPlaceholder. Its Parent, or its TemplatedParent when Parent is null,
            // must also have no string tooltip of its own.
            if (!string.IsNullOrWhiteSpace(AdornedElement.GetValue(FrameworkElement.ToolTipProperty) as string) && AdornedElement.GetParent<AdornedElementPlaceholder>() == null &&
                string.IsNullOrWhiteSpace((control.Parent ?? control.TemplatedParent)?.GetValue(FrameworkElement.ToolTipProperty) as string))
            {
                var rect = GetRectangle(adornedElementRect, offset, isLeftAligned);
                var brush = new SolidColorBrush(Main.VallaliaSelBackgroundColor) { Opacity = 0.7 };
                var pen = new Pen(Main.VallaliaSelForegroundBrush, 1d);
                drawingContext.DrawRoundedRectangle(brush, pen, rect, 2, 2);
                drawingContext.DrawText(TooltipText, GetTextPoint(rect, TooltipText));
                // Moves a following help badge one slot (18 pixels) along so the two badges don't
                // overlap.
                offset += 18;
            }

            // The help badge needs a non-blank VallaliaHelp topic, or else a DataContext set on
            // this element itself that implements IHasHelp.
            if (string.IsNullOrWhiteSpace(AdornedElement.GetValue(VallaliaHelp.TopicProperty) as string))
            {
                if (!AdornedElement.HasOwnDataContext() || !(AdornedElement.GetValue(FrameworkElement.DataContextProperty) is IHasHelp)) return;
            }

            {
                var rect = GetRectangle(adornedElementRect, offset, isLeftAligned);
                var brush = new SolidColorBrush(Main.VallaliaSelBackgroundColor) { Opacity = 0.7 };
                var pen = new Pen(Main.VallaliaSelForegroundBrush, 1d);
                drawingContext.DrawRoundedRectangle(brush, pen, rect, 2, 2);
                drawingContext.DrawText(HelpText, GetTextPoint(rect, HelpText));
            }
        }

        /// <summary>
        /// Badges are 16x16 and reach 10 pixels above the element's top. Left-aligned badges start
        /// at x=2 and move right by offset; otherwise they start at width-14 and move left, so a
        /// width of 100 gives x=86, then 68.
        /// </summary>
        private static Rect GetRectangle(Size size, int offset, bool isLeftAligned)
        {
            if (!isLeftAligned) return new Rect(new Point(size.Width - offset - 14, -10), new Size(16, 16));
            return new Rect(new Point(2 + offset, -10), new Size(16, 16));
        }

        private static Point GetTextPoint(Rect rect, FormattedText text)
        {
            // Centres the glyph inside the badge rectangle.
            return new Point(rect.X + (rect.Width - text.Width) / 2, rect.Y + (rect.Height - text.Height) / 2);
        }

        /// <summary>
        /// Right-aligned text in a TextBlock, TextBox or Label puts the badges on the right; every
        /// other element uses the left.
        /// </summary>
        private static bool IsLeftAligned(UIElement element)
        {
            if (element is TextBlock tb) { return tb.TextAlignment != TextAlignment.Right; }
            if (element is TextBox tbx) { return tbx.TextAlignment != TextAlignment.Right; }
            if (element is Label l) { return l.HorizontalContentAlignment != HorizontalAlignment.Right; }
            return true;
        }

        public static void IsHighlightVisible(WindowBaseExt window, bool isVisible)
        {
            if (window == null) return;
            // Candidates are descendants that WithAnyPropertyValue matches against these
            // property/predicate pairs. The visibility pair ignores the value and depends only on
            // isVisible.
            var adorned = window.FindChildren<DependencyObject>()
                .WithAnyPropertyValue(new List<(DependencyProperty, Func<DependencyObject, object, bool>)>
                {
                    (UIElement.VisibilityProperty, (x, y) => !isVisible),
                    (FocusHandler.FocusNextOnEnterProperty, (x, y) => (bool)y),
                    (FocusHandler.FieldJumpOnEnterProperty, (x, y) => (bool)y),
                    (FrameworkElement.ToolTipProperty, (x, y) => y != null),
                    (VallaliaHelp.TopicProperty, (x, y) => !string.IsNullOrWhiteSpace(y as string)),
                    (FrameworkElement.DataContextProperty, (x, y) => x.HasOwnDataContext() && y is IHasHelp)
                }).OfType<UIElement>();
            // The static glyphs are built once, so their brush is reset here to pick up the
            // current Main.VallaliaSelForegroundBrush.
            TooltipText.SetForegroundBrush(Main.VallaliaSelForegroundBrush);
            HelpText.SetForegroundBrush(Main.VallaliaSelForegroundBrush);
            foreach (var ad in adorned)
            {
                var layer = AdornerLayer.GetAdornerLayer(ad);
                // Elements with no adorner layer above them are skipped.
                if (layer == null) continue;
                // Looking up the element's existing adorner keeps repeated calls from stacking
                // duplicates.
                var adorner = layer.FindChildren<HighlightAdorner>().FirstOrDefault(x => Equals(x.AdornedElement, ad));
                if (!isVisible)
                {
                    if (adorner != null) layer.Remove(adorner);
                }
                else
                {
                    if (adorner == null) layer.Add(adorner = new HighlightAdorner(ad));
                }
            }
        }
    }
}
