using System;
using System.ComponentModel;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// Die Faktura-Einstellungen des angemeldeten Benutzers (SaveUserConfig speichert sie, wenn Changed gesetzt ist).
    /// Aus den Aufrufern geschrieben (062 RuntimeEnvironment, RechnungenListControl).
    /// </summary>
    [Serializable]
    public class UserBezogeneEinstellungen : INotifyPropertyChanged
    {
        private int _anzahlMonateRechnungsansicht;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Wie viele Monate zurück die Rechnungsliste zeigt; 0 = ohne Grenze.</summary>
        public int AnzahlMonateRechnungsansicht
        {
            get => _anzahlMonateRechnungsansicht;
            set
            {
                if (_anzahlMonateRechnungsansicht == value) return;
                _anzahlMonateRechnungsansicht = value;
                Changed = true;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AnzahlMonateRechnungsansicht)));
            }
        }

        public bool Changed { get; set; }
    }
}
