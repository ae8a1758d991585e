using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The corrections of a posting (its earlier states), loaded when the dialog shows. Not in the
    /// first commit; written from its callers (KontoDisplayModel, BuchungKorrekturDialog).
    /// </summary>
    internal sealed class BuchungenKorrekturModel : INotifyPropertyChanged
    {
        private readonly KontoblattModel _kontoblatt;
        private List<BuchungKorrektur> _korrekturen = new List<BuchungKorrektur>();

        public BuchungenKorrekturModel(Window owner, KontoblattModel kontoblatt, Buchung buchung)
        {
            Owner = owner;
            _kontoblatt = kontoblatt;
            Buchung = buchung;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Window Owner { get; }

        public Buchung Buchung { get; }

        public long ErfassungsNummer => Buchung.ErfassungsNummer;

        /// <summary>The earlier states, oldest first.</summary>
        public List<BuchungKorrektur> Korrekturen
        {
            get => _korrekturen;
            private set
            {
                _korrekturen = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Korrekturen)));
            }
        }

        public void LoadKorrekturen()
        {
            var dataModel = _kontoblatt.DataModel;
            Korrekturen = (dataModel.LoadKorrekturen(dataModel.MandantId, Buchung.BuchungsTyp, Buchung.ErfassungsId) ?? new List<BuchungKorrektur>())
                .SelectMany(k => k.HistoryList).OrderBy(k => k.KorrekturZaehler).ToList();
        }
    }
}
