using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SWF = System.Windows.Forms;

namespace Vallalia.Core.UI.Utils
{
    /// <summary>
    /// Writes a window as it is shown now into a PNG file, for the support.
    /// </summary>
    public static class ScreenshotExtensions
    {
        /// <summary>
        /// Draws the form into a bitmap and saves it as PNG. False when the form has no size or the
        /// file cannot be written.
        /// </summary>
        public static bool CreateScreenshotFromWinForm(this SWF.Form form, string path)
        {
            if (form == null) throw new ArgumentNullException(nameof(form));
            try
            {
                if (form.Width <= 0 || form.Height <= 0)
                    return false;

                using (var bitmap = new System.Drawing.Bitmap(form.Width, form.Height))
                {
                    form.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, form.Width, form.Height));
                    bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceWarning($"{nameof(CreateScreenshotFromWinForm)}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Renders the element at 96 dpi into a PNG file. False when it has no size or the file cannot
        /// be written.
        /// </summary>
        public static bool CreateScreenshotFromControl(this FrameworkElement element, string path)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            try
            {
                var width = (int)Math.Round(element.ActualWidth, MidpointRounding.AwayFromZero);
                var height = (int)Math.Round(element.ActualHeight, MidpointRounding.AwayFromZero);
                if (width <= 0 || height <= 0)
                    return false;

                var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                var visual = new DrawingVisual();
                using (var context = visual.RenderOpen())
                {
                    context.DrawRectangle(new VisualBrush(element), null, new Rect(0, 0, width, height));
                }

                bitmap.Render(visual);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (var stream = File.Create(path))
                {
                    encoder.Save(stream);
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceWarning($"{nameof(CreateScreenshotFromControl)}: {ex.Message}");
                return false;
            }
        }
    }
}
