using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Vallalia.Common.Ui.Models
{
    /// <summary>
    /// One page of the image preview: its bitmap and where and how large it is shown (offset and scale).
    /// Written from its callers (FrameDef); the first commit does not contain it.
    /// </summary>
    public class Seite : INotifyPropertyChanged
    {
        private double _xOff;
        private double _yOff;
        private double _scale = 1.0;
        private bool _isViewFullPage;
        private bool _isViewPageWidth;

        public Seite(BitmapSource bitmap)
        {
            Bitmap = bitmap;
        }

        public BitmapSource Bitmap { get; }

        public double XOff { get { return _xOff; } set { if (value.Equals(_xOff)) return; _xOff = value; OnPropertyChanged("XOff"); } }
        public double YOff { get { return _yOff; } set { if (value.Equals(_yOff)) return; _yOff = value; OnPropertyChanged("YOff"); } }
        public double Scale { get { return _scale; } set { if (value.Equals(_scale)) return; _scale = value; OnPropertyChanged("Scale"); } }

        /// <summary>The page is fitted whole into the view (ImagePreviewController.ViewFullCommand).</summary>
        public bool IsViewFullPage { get { return _isViewFullPage; } set { if (value == _isViewFullPage) return; _isViewFullPage = value; OnPropertyChanged("IsViewFullPage"); } }
        /// <summary>The page is fitted to the view's width (ImagePreviewController.ViewPageWidthCommand).</summary>
        public bool IsViewPageWidth { get { return _isViewPageWidth; } set { if (value == _isViewPageWidth) return; _isViewPageWidth = value; OnPropertyChanged("IsViewPageWidth"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
