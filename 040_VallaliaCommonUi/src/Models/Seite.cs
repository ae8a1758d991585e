using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Vallalia.Common.Ui.Models
{
    /// <summary>
    /// One page of the image preview: its bitmap and where and how large it is shown (offset and scale).
    /// Written for this build from its callers (FrameDef); the first commit does not contain it.
    /// </summary>
    public class Seite : INotifyPropertyChanged
    {
        private double _xOff;
        private double _yOff;
        private double _scale = 1.0;

        public Seite(BitmapSource bitmap)
        {
            Bitmap = bitmap;
        }

        public BitmapSource Bitmap { get; }

        public double XOff { get { return _xOff; } set { if (value.Equals(_xOff)) return; _xOff = value; OnPropertyChanged("XOff"); } }
        public double YOff { get { return _yOff; } set { if (value.Equals(_yOff)) return; _yOff = value; OnPropertyChanged("YOff"); } }
        public double Scale { get { return _scale; } set { if (value.Equals(_scale)) return; _scale = value; OnPropertyChanged("Scale"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
