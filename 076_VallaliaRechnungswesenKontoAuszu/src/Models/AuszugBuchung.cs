using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// One bank transaction of a statement (KamControl's booking grid) with the assignments the
    /// matching found for it; the chosen one gives the counter account and the booking proposal.
    /// Written from ApplicationModel(.Dispatching) and KamControl; the first commit has no such class.
    /// </summary>
    public sealed class AuszugBuchung : INotifyPropertyChanged
    {
        private MoeglicheZuordnung _selectedZuordnung;
        private Zuordnung _zuordnung;

        public AuszugBuchung(BankKonto bankKonto, KamClearingUmsatz umsatz, int lfdNr)
        {
            BankKonto = bankKonto;
            Umsatz = umsatz;
            LfdNr = lfdNr;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public BankKonto BankKonto { get; }

        public KamClearingUmsatz Umsatz { get; }

        public long Id => Umsatz.KamBuchung.Id;

        public int LfdNr { get; }

        /// <summary>
        /// The bank's own ledger account.
        /// </summary>
        public INamedKonto Konto => BankKonto.NamedKonto;

        /// <summary>
        /// The counter account of the chosen assignment.
        /// </summary>
        public INamedKonto GegenKonto => SelectedZuordnung?.Konto;

        /// <summary>
        /// Id of the booking made from this transaction (0 while not booked).
        /// </summary>
        public long BuchungId => Umsatz.KamBuchung.BuchungBilanzBaseId;

        public bool IsGebucht => BuchungId != 0;

        public ObservableCollection<MoeglicheZuordnung> Zuordnungen { get; } = new ObservableCollection<MoeglicheZuordnung>();

        public MoeglicheZuordnung SelectedZuordnung
        {
            get => _selectedZuordnung;
            set
            {
                if (_selectedZuordnung == value) return;
                _selectedZuordnung = value;
                Umsatz.ZuordnungLfdNr = value?.LfdNr ?? 0;
                OnPropertyChanged();
                OnPropertyChanged(nameof(GegenKonto));
            }
        }

        /// <summary>
        /// How the chosen assignment came about (see Classify).
        /// </summary>
        public Zuordnung Zuordnung
        {
            get => _zuordnung;
            set
            {
                if (_zuordnung == value) return;
                _zuordnung = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Orders the assignments by score and chooses the best one the match scores allow: below
        /// SumVorschlagen nothing is chosen, from there it is proposed (unsure), from SumMarkieren
        /// marked (sure), from SumAutomatisch booked automatically when UseAutomatisch is set.
        /// A manual choice is kept.
        /// </summary>
        public void Classify(MatchScoreModel matchScore)
        {
            foreach (var z in Zuordnungen)
                z.Rescore(matchScore);

            var ordered = Zuordnungen.OrderByDescending(z => z.Score).ThenBy(z => z.LfdNr).ToList();
            Zuordnungen.Clear();
            foreach (var z in ordered)
                Zuordnungen.Add(z);

            if (Zuordnung == Zuordnung.Manuell && SelectedZuordnung != null)
                return;

            var best = ordered.FirstOrDefault();
            if (best == null || best.Score < matchScore.SumVorschlagen)
            {
                SelectedZuordnung = null;
                Zuordnung = Zuordnung.Nicht;
                return;
            }

            SelectedZuordnung = best;
            Zuordnung = best.Score >= matchScore.SumAutomatisch && matchScore.UseAutomatisch
                ? Zuordnung.AutomatischBuchen
                : best.Score >= matchScore.SumMarkieren ? Zuordnung.AutomatischSicher : Zuordnung.AutomatischUnsicher;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString() => $"{LfdNr} {Umsatz.BuchungsDatum:d} {Umsatz.Betrag} {Umsatz.Text}";
    }
}
