using System.ComponentModel;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    /// <summary>
    /// One text format a variable can apply (LTrim, De-Tab, ...), with a short key, a description
    /// and whether it is selected.
    /// </summary>
    public sealed class FormatItem : INotifyPropertyChanged
    {
        private bool _isSelected;

        public FormatItem(string format, string kuerzel, string beschreibung, bool isSelected)
        {
            Format = format;
            Kuerzel = kuerzel;
            Beschreibung = beschreibung;
            _isSelected = isSelected;
        }

        public string Format { get; }

        public string Kuerzel { get; }

        public string Beschreibung { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
