namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Vallalia.Common.Ui;

    /// <summary>
    /// Tabellenumbuchungen - Bilden Buchungen: die Buchungen, die die Tabellen einer Auswertung bis zum Eingangsdatum
    /// bilden; gespeichert werden nur die ausgewählten.
    /// </summary>
    internal class SolmeRexBuchhaltungTabelleBildungModel : SolmeRexBuchhaltungBaseModel
    {
        public SolmeRexBuchhaltungTabelleBildungModel(WindowBaseExt window, long gliederungId, SolmerexBuchhaltungBaseManagement management, DateTime eingangsBisDatum) : base(window)
        {
            GliederungId = gliederungId;
            BisDatum = eingangsBisDatum;
            Initialize(management);
        }

        public long GliederungId { get; }

        public DateTime BisDatum { get; }

        public ObservableCollection<SolmerexBuchungBildung> Bildungen { get; } = new ObservableCollection<SolmerexBuchungBildung>();

        public override string WindowTitle => $"vallalia.kostenstellen (Tabellenumbuchungen - Bilden Buchungen bis {BisDatum:d}) {Mandant?.Nummer} - {Mandant?.Bezeichnung}";

        protected override void Initializing()
        {
            base.Initializing();
            OnPropertyChanged(nameof(WindowTitle));
            var tabellen = Management.LoadTabellen(GliederungId).Values;
            foreach (var bildung in Management.BildenTabellenBuchungen(tabellen, Wirtschaftsjahr.Beginndatum, BisDatum, Buchungsquellen.AutoUmbuchungen))
                Bildungen.Add(bildung);
        }

        /// <summary>
        /// Speichert die ausgewählten Bildungen.
        /// </summary>
        internal void SaveBildungen()
        {
            Management.SaveBildungen(Bildungen.Where(x => x.Selected).ToList());
        }
    }
}
