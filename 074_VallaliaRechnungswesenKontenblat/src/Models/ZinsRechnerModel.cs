using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The interest calculator of one account: runs ZinsRechner over the account's bookings with the rates of the
    /// account's ZinsOptions and keeps the valid rates and the calculation rows for the dialog and the protocol.
    /// </summary>
    internal sealed class ZinsRechnerModel : INotifyPropertyChanged, IDisposable
    {
        public ZinsRechnerModel(KontoblattModel kontoblatt, KontoNode konto, ISearchResult gegenKonto)
        {
            Kontoblatt = kontoblatt;
            Konto = konto;
            GegenKonto = gegenKonto;
        }

        public KontoblattModel Kontoblatt { get; }

        private ICommand _zinsprotokollCommand;
        /// <summary>
        /// Writes the interest protocol as PDF and opens it.
        /// </summary>
        public ICommand ZinsprotokollCommand => _zinsprotokollCommand ?? (_zinsprotokollCommand = new DelegateCommand(o =>
        {
            var path = ZinsProtokollGenerator.CreateZinsprotokoll(this, Kontoblatt);
            Kontoblatt.TempFileManager.Add(path);
            Process.Start(path);
        }));

        /// <summary>
        /// The dialog that shows this model (typed object, so the model also loads where WPF does not run).
        /// </summary>
        public object Window { get; set; }

        public KontoNode Konto { get; }

        /// <summary>
        /// The account that takes the other side of the interest bookings.
        /// </summary>
        public ISearchResult GegenKonto { get; }

        private List<ZinsSatz> _guteZinsSaetze = new List<ZinsSatz>();
        /// <summary>
        /// The rates the last calculation used (complete, sorted by date).
        /// </summary>
        public List<ZinsSatz> GuteZinsSaetze
        {
            get => _guteZinsSaetze;
            private set { _guteZinsSaetze = value; OnPropertyChanged(nameof(GuteZinsSaetze)); }
        }

        private List<BerechnungsPos> _protokoll = new List<BerechnungsPos>();
        public List<BerechnungsPos> Protokoll
        {
            get => _protokoll;
            private set { _protokoll = value; OnPropertyChanged(nameof(Protokoll)); }
        }

        /// <summary>
        /// The interest bookings of the last calculation, one a period.
        /// </summary>
        public List<BuchungBilanzSeperated> ZinsBuchungen { get; private set; } = new List<BuchungBilanzSeperated>();

        /// <summary>
        /// Calculates the interest of the fiscal year from start to ende over the given bookings; false when no valid
        /// rate gives a period.
        /// </summary>
        public bool Berechnen(ZinsOptions optionen, IEnumerable<BuchungBilanzSeperated> buchungen, DateTime start, DateTime ende, decimal anfangsKontostand)
        {
            var liste = buchungen.ToList();
            var ok = ZinsRechner.BerechneZinsen(start, ende, ref liste, optionen.ZinsSaetze, optionen.ZinsPeriodenTyp, optionen.VerzinsungsTyp,
                optionen.BerechnungsMethode, anfangsKontostand, NeueZinsBuchung, out var berechnungen, new StringBuilder());
            GuteZinsSaetze = optionen.ZinsSaetze.ValidZinssatze(start, optionen.VerzinsungsTyp, optionen.BerechnungsMethode, optionen.ZinsPeriodenTyp);
            ZinsBuchungen = liste.Where(b => b.Buchungscode == Buchungscodes.Zinsen).ToList();
            Protokoll = berechnungen;
            return ok;
        }

        private BuchungBilanzSeperated NeueZinsBuchung(DateTime datum, decimal betrag, string text, bool zinsen)
        {
            var buchung = new BuchungBilanz
            {
                Belegdatum = datum,
                Betrag = Math.Abs(betrag),
                // Interest in favour of the account increases it like a debit.
                SollHaben = betrag >= 0 ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben,
                KontoId = Konto?.Id ?? 0,
                GKontoId = GegenKonto?.Id ?? 0,
                Zusatztext = text,
                Buchungscode = zinsen ? Buchungscodes.Zinsen : Buchungscodes.Umbuchung
            };
            return new BuchungBilanzSeperated(buchung, null, false, BuchungBilanzSeperated.UseSammelKto.None);
        }

        public void Dispose()
        {
            Window = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
