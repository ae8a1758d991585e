using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// Eine Zeile des Kontenblatts: eine Buchung mit den Spalten, nach denen das Blatt sortiert
    /// (BuchungComparer) und deren Abstimmung es anzeigt. Nicht im ersten Stand enthalten; aus den
    /// Aufrufern geschrieben, nur die Mitglieder, die die gebauten Dateien nutzen.
    /// </summary>
    internal sealed class Buchung : IAmParsing
    {
        private readonly KontoDisplayModel _konto;
        private KontoSearchResult _gegenKonto;
        private List<KontoKommentar> _kommentare;
        private readonly ErfassungModel _erfassung;

        public Buchung()
        {
        }

        /// <summary>
        /// A line of the sheet from a loaded posting: a split part (BuchungTeilId set) keeps its
        /// own id in Id and shares ErfassungsId with its main posting.
        /// </summary>
        public Buchung(KontoDisplayModel konto, WirtschaftsJahr wirtschaftsJahr, ErfassungModel erfassung)
        {
            _konto = konto;
            _erfassung = erfassung;
            WirtschaftsJahr = wirtschaftsJahr;
            var b = erfassung.BuchungBilanzSeperated;
            BuchungBilanz = b;
            Id = b.BuchungOriginalId;
            ErfassungsId = b.BuchungId;
            IsTeilBuchung = b.BuchungTeilId > 0;
            HasTeilBuchung = b.HatTeilbuchungen && !IsTeilBuchung;
            TeilNummer = IsTeilBuchung ? (int?)b.TeilNummer : null;
            ErfassungsNummer = b.Nummer;
            BuchungsTyp = b.Typ;
            Datum = b.Belegdatum;
            Betrag = b.Betrag;
            BetragSoll = b.SollHaben == SollHabenKennzeichen.Soll ? b.Betrag : (decimal?)null;
            BetragHaben = b.SollHaben == SollHabenKennzeichen.Haben ? b.Betrag : (decimal?)null;
            BelegNummer = erfassung.BelegNummer;
            FaelligDatum = b.Faelligdatum == DateTime.MinValue ? (DateTime?)null : b.Faelligdatum;
            ErfassungsText = b.Text;
            Korrektur = b.KorrekturZaehler;
            Quelle = b.Quelle;
            DokumentVorhanden = b.HasDokumente;
            HasOpose = erfassung.OposIds?.Count > 0;
            GegenKontoId = b.GKontoId == 0 ? (long?)null : b.GKontoId;
            GegenKontoNummer = GegenKonto?.Number;
            KostenstellenId = b.KostenstellenId;
            if (KostenstellenId != 0)
            {
                var kostenstelle = konto.Kontoblatt.DataModel.SearchKostenstelleById(wirtschaftsJahr.Wirtschaftsjahr, KostenstellenId);
                KostenstellenNr = kostenstelle?.Number;
                KostenstellenName = kostenstelle?.Name;
            }
        }

        public long Id { get; set; }

        /// <summary>The id of the entry: a main posting and its split parts share it.</summary>
        public long ErfassungsId { get; set; }

        public BuchungBilanzSeperated BuchungBilanz { get; }

        public WirtschaftsJahr WirtschaftsJahr { get; }

        public bool HasTeilBuchung { get; set; }

        public bool IsTeilBuchung { get; set; }

        public List<Buchung> TeilBuchungen { get; set; }

        public Buchung HauptBuchung { get; set; }

        public bool IsLastTeilBuchung { get; set; }

        /// <summary>The split parts are shown below the main posting.</summary>
        public bool IsExpanded { get; set; }

        /// <summary>The row itself (the grid's row-header column).</summary>
        public Buchung Row => this;

        public decimal Betrag { get; set; }

        public Buchungsquellen Quelle { get; set; }

        public long? GegenKontoId { get; set; }

        /// <summary>The counter account, loaded on first use.</summary>
        public KontoSearchResult GegenKonto
        {
            get
            {
                if (_gegenKonto == null && GegenKontoId.HasValue && _konto != null)
                {
                    _gegenKonto = _konto.LazyKonto(GegenKontoId.Value, k => _gegenKonto = k);
                }
                return _gegenKonto;
            }
        }

        public string GegenKontoName => GegenKonto?.Name;

        public long KostenstellenId { get; set; }

        public string KostenstellenName { get; set; }

        /// <summary>The reconciliation group of this posting balances to zero.</summary>
        public bool AbstimmKreisEven { get; set; }

        public bool CanAbstimmKommentar => !string.IsNullOrEmpty(AbstimmKommentar);

        /// <summary>Documents can be added to every loaded posting.</summary>
        public bool DokumentHinzufuegen => BuchungBilanz != null;

        public List<KontoKommentar> Kommentare => _kommentare ?? (_kommentare =
            (_erfassung?.KommentareGetter?.Invoke(BuchungBilanz) ?? Enumerable.Empty<GliederungKontoKommentar>())
            .Select((k, i) => new KontoKommentar(k, i == 0)).ToList());

        public bool HasKommentare => Kommentare.Count > 0;

        /// <summary>
        /// The row values a print template names, under the column names of the sheet's print
        /// columns (KontoDisplayModel.ReportColumns). guess: the template names are those column
        /// bindings in lower case.
        /// </summary>
        private static readonly Dictionary<string, Func<Buchung, object>> DruckWerte = new Dictionary<string, Func<Buchung, object>>
        {
            ["erfnr"] = b => b.ErfassungsNummer,
            ["datum"] = b => b.Datum,
            ["korrektur"] = b => b.Korrektur > 0 ? b.Korrektur : null,
            ["belegnr"] = b => b.BelegNummer,
            ["faellig"] = b => b.FaelligDatum,
            ["gkonto"] = b => b.GegenKontoNummer,
            ["sts"] = b => b.SteuerSchluesselNummer,
            ["betragsoll"] = b => b.BetragSoll,
            ["betraghaben"] = b => b.BetragHaben,
            ["soll"] = b => b.BetragSoll,
            ["haben"] = b => b.BetragHaben,
            ["saldo"] = b => b.Saldo,
            ["menge"] = b => b.KostenstelleMenge,
            ["solmerex"] = b => b.KostenstellenNr,
            ["belegnr2"] = b => b.BelegNummer2,
            ["opos"] = b => b.Opos,
            ["bankauszugsnr"] = b => b.BankauszugsNummer,
            ["erftext"] = b => b.ErfassungsText,
            ["abk"] = b => b.AbstimmKennzeichen,
            ["sachbearbeiter"] = b => b.AbstimmSb,
            ["bereich"] = b => b.AbstimmBereich,
        };

        public bool Parse(string variable, string format, int rowIndex, int colIndex, out string formatted, out Type type, out bool noEscape)
        {
            noEscape = false;
            if (!DruckWerte.TryGetValue(variable.ToLower(), out var wert))
            {
                formatted = null;
                type = null;
                return false;
            }
            var value = wert(this);
            type = value?.GetType();
            switch (value)
            {
                case null:
                    formatted = string.Empty;
                    break;
                case DateTime datum:
                    formatted = datum.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    break;
                case decimal betrag:
                    formatted = betrag.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    break;
                case IFormattable formattable when !string.IsNullOrEmpty(format):
                    formatted = formattable.ToString(format, null);
                    break;
                default:
                    formatted = value.ToString();
                    break;
            }
            return true;
        }

        public bool Parse(string predicate, out bool result, out Type type)
        {
            type = typeof(bool);
            switch (predicate.ToLower())
            {
                case "isteilbuchung":
                    result = IsTeilBuchung;
                    return true;
                case "hasteilbuchung":
                    result = HasTeilBuchung;
                    return true;
            }
            result = false;
            return false;
        }

        /// <summary>Takes the saved comments of this posting into the shown list.</summary>
        public void UpdateKommentare(GliederungKontoKommentar[] kommentare)
        {
            var liste = Kommentare;
            foreach (var kommentar in kommentare.Where(k => k.BuchungId == Id))
            {
                liste.RemoveAll(k => k.Id == kommentar.Id && kommentar.Id != 0);
                liste.Insert(0, new KontoKommentar(kommentar, true));
            }
        }

        /// <summary>Opens the bank-statement manager on this account's statement postings.</summary>
        public bool ShowKamBuchung()
        {
            _konto?.StartKontoAuszugManager();
            return true;
        }

        /// <summary>Opens the posting in the workflow.</summary>
        public bool ShowWorkflowBuchung()
        {
            _konto?.StartWorkflow(Id);
            return true;
        }

        public long ErfassungsNummer { get; set; }

        public BuchungBilanzTypen BuchungsTyp { get; set; }

        /// <summary>Nummer der Teilbuchung; null bei einer Buchung ohne Teile.</summary>
        public int? TeilNummer { get; set; }

        public DateTime Datum { get; set; }

        public bool DokumentVorhanden { get; set; }

        public string BelegNummer { get; set; }

        public string BelegNummer2 { get; set; }

        public DateTime? FaelligDatum { get; set; }

        public string GegenKontoNummer { get; set; }

        public decimal? BetragSoll { get; set; }

        public decimal? BetragHaben { get; set; }

        public decimal? Saldo { get; set; }

        /// <summary>Saldo vor dieser Buchung.</summary>
        public decimal AltSaldo { get; set; }

        public SteuerSchluessel SteuerSchluessel { get; set; }

        public int? SteuerSchluesselNummer => SteuerSchluessel?.Nummer;

        public string KostenstellenNr { get; set; }

        public decimal? KostenstelleMenge { get; set; }

        /// <summary>Anzahl der Korrekturen; null oder 0: nicht korrigiert.</summary>
        public int? Korrektur { get; set; }

        public string ErfassungsText { get; set; }

        public string ErfassungsKommentar { get; set; }

        /// <summary>Nummer des Abstimmkreises; null: nicht abgestimmt.</summary>
        public int? AbstimmKennzeichen { get; set; }

        public string AbstimmKommentar { get; set; }

        public DateTime? AbstimmDatum { get; set; }

        public string AbstimmSb { get; set; }

        public Buchungsquellen AbstimmBuchungsquelle { get; set; }

        public AbstimmArt AbstimmArt { get; set; }

        public BuchungBilanzTypen? AbstimmBereich { get; set; }

        public string BankauszugsNummer { get; set; }

        public string Opos { get; set; }

        public bool HasOpose { get; set; }
    }
}
