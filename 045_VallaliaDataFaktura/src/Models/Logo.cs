using System;
using System.ComponentModel;
using System.Drawing;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// The logo printed on the invoices: the picture, its file name and its horizontal place. Written
    /// from its caller (062's SettingsDialog, whose alignment buttons are bound to the three Is... flags).
    /// </summary>
    [Serializable]
    public class Logo : INotifyPropertyChanged
    {
        private LogoHorizontalAlignment _horizontalAlignment;
        private Image _bild;

        public string Bildname { get; set; }

        public Image Bild
        {
            get => _bild;
            set { _bild = value; OnPropertyChanged(nameof(Bild)); }
        }

        /// <summary>Set when the picture of a stored logo was replaced.</summary>
        public bool BildGeaendert { get; set; }

        /// <summary>Set when the logo was removed (it is kept and flagged).</summary>
        public bool Geloescht { get; set; }

        public LogoHorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set
            {
                _horizontalAlignment = value;
                OnPropertyChanged(nameof(HorizontalAlignment));
                OnPropertyChanged(nameof(IsLinksbuendig));
                OnPropertyChanged(nameof(IsZentriert));
                OnPropertyChanged(nameof(IsRechtsbuendig));
            }
        }

        public bool IsLinksbuendig
        {
            get => HorizontalAlignment == LogoHorizontalAlignment.Left;
            set { if (value) HorizontalAlignment = LogoHorizontalAlignment.Left; }
        }

        public bool IsZentriert
        {
            get => HorizontalAlignment == LogoHorizontalAlignment.Center;
            set { if (value) HorizontalAlignment = LogoHorizontalAlignment.Center; }
        }

        public bool IsRechtsbuendig
        {
            get => HorizontalAlignment == LogoHorizontalAlignment.Right;
            set { if (value) HorizontalAlignment = LogoHorizontalAlignment.Right; }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
