/*
 * WrapPanel that gives every child the same slot size, recomputed on each measure pass from the
 * children's desired sizes. In horizontal orientation ItemWidth becomes the widest child's width,
 * and with SizeMode.UniformStretch it is widened so the columns fill the available width; in
 * vertical orientation ItemHeight becomes the tallest child's height, with no stretching.
 * SizeMode.Normal, or no children, leaves ItemWidth and ItemHeight as they are and uses plain
 * WrapPanel layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Vallalia.Common.Ui.Controls
 {
     public sealed class UniformWrapPanel : WrapPanel
     {
         /// <summary>
         /// Changing the mode only invalidates measure; the new sizes are worked out in
         /// MeasureOverride.
         /// </summary>
         public static readonly DependencyProperty SizeModeProperty = DependencyProperty.Register("SizeMode", typeof (SizeMode), typeof (UniformWrapPanel), new FrameworkPropertyMetadata(SizeMode.Uniform, SizeModeChanged));

       
         private static void SizeModeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
         {
             (sender as UniformWrapPanel)?.InvalidateMeasure();
         }

         public SizeMode SizeMode
         {
             // The getter is private, so outside code can set the mode through this property but
             // must use GetValue to read it.
             private get { return (SizeMode) GetValue(SizeModeProperty); }
             set { SetValue(SizeModeProperty, value);}
         }

         protected override Size MeasureOverride(Size availableSize)
         {
             if (Children.Count > 0 && SizeMode != SizeMode.Normal)
             {
                 if (Orientation == Orientation.Horizontal)
                 {
                     // Reset to 0 so the maximum covers only the current children; children with
                     // infinite or NaN width are left out of it.
                     ItemWidth = 0;
                     foreach (UIElement t in Children)
                     {
                         t.Measure(availableSize);
                         var s = t.DesiredSize;
                         if (!double.IsInfinity(s.Width) && !double.IsNaN(s.Width))
                         {
                             ItemWidth = Math.Max(s.Width, ItemWidth);
                         }
                     }
                     if (SizeMode == SizeMode.UniformStretch && !double.IsInfinity(availableSize.Width))
                     {
                         // Example: available 500, widest child 120: 500/120 ≈ 4.17 rounds to 4,
                         // minus one gives 3 columns of 166.67 each, or 167 when snapping. With
                         // only two children, 3 > 2 and each gets 250. If every child is zero
                         // wide, 500/0 is infinity, so the children-count branch is taken.
                         var colsPerRow = Math.Max(Math.Round(availableSize.Width/ItemWidth) - 1, 1);
                         if (colsPerRow > Children.Count)
                         {
                             ItemWidth = availableSize.Width/Children.Count;
                         }
                         else
                         {
                             ItemWidth = availableSize.Width/colsPerRow;
                         }

                         if (SnapsToDevicePixels)
                         {
                             // Rounds to a whole number with halves going to the even neighbour,
                             // so 166.5 becomes 166.
                             ItemWidth = Math.Round(ItemWidth,MidpointRounding.ToEven);
                         }
                     }
                     else
                     {
                         if (SnapsToDevicePixels)
                         {
                             ItemWidth = Math.Round(ItemWidth, MidpointRounding.ToEven);
                         }
                     }
                 }
                 else
                 {
                     ItemHeight = 0;
                     foreach (UIElement t in Children)
                     {
                         t.Measure(availableSize);
                         var s = t.DesiredSize;
                         if (!double.IsInfinity(s.Height) && !double.IsNaN(s.Height))
                         {
                             ItemHeight = Math.Max(s.Height, ItemHeight);
                         }
                     }

                     if (SnapsToDevicePixels)
                     {
                         ItemHeight = Math.Round(ItemHeight, MidpointRounding.ToEven);
                     }
                 }
             }

             // The base WrapPanel measures again using the fixed ItemWidth or ItemHeight set
             // above.
             return base.MeasureOverride(availableSize);
         }
     }
}
