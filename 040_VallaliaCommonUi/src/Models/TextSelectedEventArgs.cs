/*
 * Event data for a rectangle on a numbered page, given as whole-number left, top, width and
 * height, together with a BitmapSource. All values are fixed by the constructor, since the setters
 * are private.
 */
using System;
using System.Windows.Media.Imaging;

namespace Vallalia.Common.Ui.Models
{  
    public sealed class TextSelectedEventArgs : EventArgs
    {
        public TextSelectedEventArgs(int page, int left, int top, int width, int height, BitmapSource bitmap)
        {
            Page = page;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            Bitmap = bitmap;
        }

        public int Page { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public BitmapSource Bitmap { get; private set; }
    }
}
