namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Vallalia.Common.Ui;

    /// <summary>
    /// Tabellenumbuchungen - Stammdaten: die Tabellenzeilen einer Auswertung.
    /// </summary>
    internal class SolmeRexBuchhaltungTabelleModel : SolmeRexBuchhaltungBaseModel
    {
        public SolmeRexBuchhaltungTabelleModel(WindowBaseExt window, long gliederungId) : base(window)
        {
            GliederungId = gliederungId;
        }

        public long GliederungId { get; }

        /// <summary>
        /// Die Tabellenzeilen der Auswertung, nach Nummer.
        /// </summary>
        public ObservableCollection<SolmerexTabelle> Tabellen { get; } = new ObservableCollection<SolmerexTabelle>();

        public override string WindowTitle => $"vallalia.kostenstellen (Tabellenumbuchungen - Stammdaten) {Mandant?.Nummer} - {Mandant?.Bezeichnung}";

        protected override void Initializing()
        {
            base.Initializing();
            OnPropertyChanged(nameof(WindowTitle));
            foreach (var tabelle in Management.LoadTabellen(GliederungId).Values.OrderBy(x => x.Nummer))
                Tabellen.Add(tabelle);
        }
    }
}
