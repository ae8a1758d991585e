/*
 * Keeps a rectangle as two corner points in any order and derives Left, Top, Width and Height from
 * them, raising PropertyChanged for each change and also for "Location". Location returns the
 * frame itself, so a binding on it gets the frame again whenever the rectangle moves, or when the
 * page's XOff, YOff or Scale change. AutoFrameDef starts from a single point and grows the
 * rectangle outward over a greyscale copy of the page bitmap while its edges touch dark pixels.
 * Fatten widens it to take in a further point and then grows it again.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Environments.Abstractions;

namespace Vallalia.Common.Ui.Models
{  
    public class FrameDef : INotifyPropertyChanged
    {
        /// <summary>
        /// Page whose offset and scale changes are forwarded as Location notifications, and whose
        /// Bitmap AutoFrameDef scans.
        /// </summary>
        public readonly Seite Seite;

        private double _x1;
        private double _y1;
        private double _x2;
        private double _y2;

        private bool _editMode;
        private double _width;
        private double _height;
        private double _left;
        private double _top;

        /// <summary>
        /// Each corner setter recomputes the derived values, e.g. X1=50, X2=10 gives Width 40 and
        /// Left 10; in the constructor X1 is set while X2 is still 0, so the values in between are
        /// overwritten.
        /// </summary>
        protected double X1 { get { return _x1; } set { _x1 = value; Width = Math.Abs(X2 - X1); Left = Math.Min(X1, X2); } }
        protected double Y1 { get { return _y1; } set { _y1 = value; Height = Math.Abs(Y2 - Y1); Top = Math.Min(Y1, Y2); } }
        protected double X2 { get { return _x2; } set { _x2 = value; Width = Math.Abs(X2 - X1); Left = Math.Min(X1, X2);} }
        protected double Y2 { get { return _y2; } set { _y2 = value; Height = Math.Abs(Y2 - Y1); Top = Math.Min(Y1, Y2);} }

        /// <summary>
        /// Equal values are ignored; every real change also raises "Location" so bindings on
        /// Location refresh.
        /// </summary>
        public Double Left { get { return _left; } private set { if (value.Equals(_left)) return; _left = value; OnPropertyChanged("Left"); OnPropertyChanged("Location"); } }
        public Double Top { get { return _top; } private set { if (value.Equals(_top)) return; _top = value; OnPropertyChanged("Top"); OnPropertyChanged("Location"); } }
        public Double Width { get { return _width; } private set { if (value.Equals(_width)) return; _width = value; OnPropertyChanged("Width"); OnPropertyChanged("Location"); } }
        public Double Height { get { return _height; } private set { if (value.Equals(_height)) return; _height = value; OnPropertyChanged("Height"); OnPropertyChanged("Location"); } }

        public bool EditMode { get { return _editMode; } set { if (value == _editMode) return; _editMode = value; OnPropertyChanged("EditMode"); } } 
        public FrameDef Location { get {return this;}}


        /// <summary>
        /// No handler can be attached while the constructor runs, so these setters raise no events
        /// to outside code; EditMode is set last and the frame starts in edit mode.
        /// </summary>
        public FrameDef(Seite seite, double x1, double y1, double x2, double y2)
        {
            Seite = seite;
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
            seite.PropertyChanged += seite_PropertyChanged;
            EditMode = true;
        }

        /// <summary>
        /// Offset or scale changes move the frame on screen without changing its coordinates, so
        /// only Location is raised.
        /// </summary>
        private void seite_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "XOff":
                case "YOff":
                case "Scale":
                    OnPropertyChanged("Location");
                    break;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Moves only the second corner and keeps the first anchored, so the frame stretches from a
        /// fixed start point.
        /// </summary>
        public void Set(double x, double y)
        {
            X2 = x;
            Y2 = y;
        }
    }

    /// <summary>
    /// Starts as a zero-size point and grows itself to enclose the dark content of the page around
    /// that point.
    /// </summary>
    public sealed class AutoFrameDef : FrameDef
    {
        /// <summary>
        /// Horizontal gap in pixels that left and right growth may jump to reach further dark
        /// pixels.
        /// </summary>
        private const int SpaceHorz = 8;

        /// <summary>
        /// Pixels per layout unit, PixelWidth / Width, e.g. 2480 pixels over a width of 793.6 gives
        /// 3.125.
        /// </summary>
        private readonly double _scale;
        private readonly int _stride;
        private readonly byte[] _data;

        private readonly int _pixelWidth;
        private readonly int _pixelHeight;

        public AutoFrameDef(Seite seite, double x1, double y1)
            : base(seite, x1, y1, x1, y1)
        {
            // Gray8 stores one brightness byte per pixel, so each entry of _data is a single
            // pixel.
            var src = new FormatConvertedBitmap();
            src.BeginInit();
            src.Source = seite.Bitmap;
            src.DestinationFormat = System.Windows.Media.PixelFormats.Gray8;

            src.EndInit();

            _pixelWidth = src.PixelWidth;
            _pixelHeight = src.PixelHeight;

            _scale = src.PixelWidth / src.Width;
            // Bytes per row, rounding bits up to whole bytes; for Gray8 this equals PixelWidth.
            _stride = src.PixelWidth * ((src.Format.BitsPerPixel + 7) / 8);
            _data = new byte[_stride * src.PixelHeight];
            src.CopyPixels(_data, _stride, 0);

            FindRect();
        }

        /// <summary>
        /// Makes the frame at least 2 units wide and high. For a point at (100,100) this gives
        /// 99..101. It then converts to pixel bounds with the right and bottom ends exclusive,
        /// clamps them to the bitmap and grows the box.
        /// </summary>
        private void FindRect()
        {
            if (Width < 2)
            {
                X1 -= 1;
                X2 = X1 + 2;
            }
            if (Height < 2)
            {
                Y1 -= 1;
                Y2 = Y1 + 2;
            }
            var x1 = Convert.ToInt32(Left * _scale);
            var y1 = Convert.ToInt32(Top*_scale);
            var x2 = Math.Min(_pixelWidth, x1 + Convert.ToInt32(Width*_scale));
            var y2 = Math.Min(_pixelHeight, y1 + Convert.ToInt32(Height*_scale));
            x1 = Math.Max(0, x1);
            y1 = Math.Max(0, y1);

            // The || short-circuits, so after any side grows the pass restarts at the left. The
            // loop ends only after a pass in which all four sides stay put.
            while (BloatLeft(ref x1, ref y1,ref y2) || BloatTop(ref x1, ref y1, ref x2)
                   || BloatRight(ref y1, ref x2, ref y2) || BloatBottom(ref x1, ref x2, ref y2))
            { }

            // Pixel bounds go back to layout units, and Left and Top come from the smaller corner
            // again.
            X1 = x1/_scale;
            X2 = x2/_scale;
            Y1 = y1/_scale;
            Y2 = y2/_scale;
        }

        /// <summary>
        /// Grows left while column x1 has a pixel darker than 0xA0 between y1 and y2. If the column
        /// is light, it scans up to SpaceHorz columns to its left, row by row, and jumps to the
        /// leftmost dark pixel in the first row that has one. Returns whether x1 moved.
        /// </summary>
        private bool BloatLeft(ref int x1, ref int y1, ref int y2)
        {
            const int threshold = 0xA0;
            if (x1 == 0)
                return false;
            var begin = x1;
            while (x1 > 0)
            {
                var found = false;
                for (var y = y1; y < y2; y++)
                {
                    if (_data[_stride*y + x1] < threshold)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    for (var y = y1; y < y2; y++)
                    {
                        if (found)
                            break;
                        for (var x = Math.Max(0, x1 - SpaceHorz); x < x1; x++)
                        {
                            if (_data[_stride*y + x] < threshold)
                            {
                                x1 = x;
                                found = true;
                                break;
                            }
                        }
                    }
                }
                if (found)
                {
                    x1 = Math.Max(0, x1 - 1);
                    continue;
                }
                return x1 < begin;
            }
            return x1 < begin;
        }
        /// <summary>
        /// Mirror of BloatLeft for the exclusive right bound x2. It jumps to the nearest dark pixel
        /// within SpaceHorz columns and stops at _pixelWidth.
        /// </summary>
        private bool BloatRight(ref int y1, ref int x2, ref int y2)
        {
            const int threshold = 0xA0;
            if (x2 >= _pixelWidth)
                return false;
            var begin = x2;
            while (x2 < _pixelWidth)
            {
                var found = false;
                for (var y = y1; y < y2; y++)
                {
                    if (_data[_stride * y + x2] < threshold)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    for (var y = y1; y < y2; y++)
                    {
                        if (found)
                            break;
                        for (var x = Math.Min(x2, _pixelWidth); x < Math.Min(x2 + SpaceHorz, _pixelWidth); x++)
                        {
                            if (_data[_stride * y + x] < threshold)
                            {
                                x2 = x;
                                found = true;
                                break;
                            }
                        }
                    }
                }
                if (found)
                {
                    x2++;
                    continue;
                }
                return x2 > begin;
            }
            return x2 > begin;
        }

        /// <summary>
        /// Grows upward while row y1 has a dark pixel between x1 and x2. There is no gap tolerance,
        /// so the first light row stops it.
        /// </summary>
        private bool BloatTop(ref int x1, ref int y1, ref int x2)
        {
            const int threshold = 0xA0;

            if (y1 == 0)
                return false;
            var begin = y1;
            while (y1 > 0)
            {
                var found = false;
                for (var x = x1; x < x2; x++)
                {
                    if (_data[_stride * y1 + x] < threshold)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return y1 < begin;
                y1--;
            }
            return y1 < begin;
        }

        /// <summary>
        /// Same as BloatTop for the exclusive bottom bound y2, stopping at _pixelHeight.
        /// </summary>
        private bool BloatBottom(ref int x1, ref int x2, ref int y2)
        {
            const int threshold = 0xA0;
            if (y2 >= _pixelHeight)
                return false;
            var begin = y2;
            while (y2 < _pixelHeight)
            {
                var found = false;
                for (var x = x1; x < x2; x++)
                {
                    if (_data[_stride * y2 + x] < threshold)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return y2 > begin;
                y2++;
            }
            return y2 > begin;
        }

        /// <summary>
        /// After FindRect, X1 and Y1 are the smaller corner, so a point outside moves only the
        /// nearer edge on each axis before the box is grown again.
        /// </summary>
        public void Fatten(double x, double y)
        {
            if (x < X1)
                X1 = x;
            else if (x > X2)
                X2 = x;
            if (y < Y1)
                Y1 = y;
            else if (y > Y2)
                Y2 = y;
            FindRect();
        }
    }
}
