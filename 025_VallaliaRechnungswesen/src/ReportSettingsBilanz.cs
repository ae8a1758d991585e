using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Einstellungen der Abschluss-Auswertungen (<see cref="ReportBilanz"/>). Eigene Einstellung ist die Unterart;
    /// dazu die Einstellungen der Liste, die zur Unterart gehört.
    /// </summary>
    [Serializable]
    public sealed class ReportSettingsBilanz : ReportSettingsBase
    {
        private ReportBilanzTypes typeBilanz;
        private BuchungBilanzTypen wertHerkunft = BuchungBilanzTypen.Handelsbilanz;
        private bool useVerdichtungskonto;

        internal ReportSettingsBilanz(ReportBilanzTypes typeBilanz)
        {
            this.typeBilanz = typeBilanz;
            this.ListeKto = new KtoListe();
            this.ListeGlied = new GliederungListe();
            this.ListeAnlSpiegel = new GliederungListe();
            this.ListeUeberleitung = new GliederungListe();
            this.ListeStGew = new StGewListe();
            this.ListeErgebnisverwendung = new ErgebnisverwendungListe();
            this.ListeKapitalkonten = new KapitalkontenListe();
            this.ListeHue = new HueListe();
            this.ListeUmb = new UmbListe();
        }

        public override ReportTypes Type { get { return ReportTypes.Bilanz; } }

        /// <summary>Unterart der Auswertung.</summary>
        public ReportBilanzTypes TypeBilanz
        {
            get { return this.typeBilanz; }
            set
            {
                if (this.typeBilanz != value)
                {
                    this.typeBilanz = value;
                    this.OnPropertyChanged("TypeBilanz");
                }
            }
        }

        public override BuchungBilanzTypen WertHerkunft
        {
            get { return this.wertHerkunft; }
            set
            {
                if (this.wertHerkunft != value)
                {
                    this.wertHerkunft = value;
                    this.OnPropertyChanged("WertHerkunft");
                }
            }
        }

        public override DokumentHerkunft AuswertungHerkunft
        {
            get { return DokumentHerkunft.Auswertung_Sonstige; }
        }

        public override ProzAuswertungstyp VallaliaMandantAuswertungstyp
        {
            get
            {
                // The Abschluss types map to the catalogue entries of the same name; Kontenliste
                // to the Abschluss balance list.
                switch (this.TypeBilanz)
                {
                    case ReportBilanzTypes.Kontenliste:
                        return ProzAuswertungstyp.BilanzSaldenliste;
                    case ReportBilanzTypes.Umbuchungsliste:
                        return ProzAuswertungstyp.Umbuchungsliste;
                    case ReportBilanzTypes.Hauptabschlussuebersicht:
                        return ProzAuswertungstyp.Hauptabschlussuebersicht;
                    case ReportBilanzTypes.Gliederung:
                        return ProzAuswertungstyp.Gliederung;
                    case ReportBilanzTypes.Anlagespiegel:
                        return ProzAuswertungstyp.Anlagespiegel;
                    case ReportBilanzTypes.SteuerlicheGewinnermittlung:
                        return ProzAuswertungstyp.SteuerlicheGewinnermittlung;
                    case ReportBilanzTypes.Ueberleitungsbilanz:
                        return ProzAuswertungstyp.Ueberleitungsbilanz;
                    case ReportBilanzTypes.Ueberleitungsrechnung:
                        return ProzAuswertungstyp.Ueberleitungsrechnung;
                    case ReportBilanzTypes.Ergebnisverwendung:
                        return ProzAuswertungstyp.Ergebnisverwendung;
                    case ReportBilanzTypes.Kapitalkontenentwicklung:
                        return ProzAuswertungstyp.Kapitalkontenentwicklung;
                    default:
                        return ProzAuswertungstyp.None;
                }
            }
        }

        public override bool UseVerdichtungskonto
        {
            get { return this.useVerdichtungskonto; }
            set
            {
                if (this.useVerdichtungskonto != value)
                {
                    this.useVerdichtungskonto = value;
                    this.OnPropertyChanged("UseVerdichtungskonto");
                }
            }
        }

        [DisplayName("Kontenliste")]
        public KtoListe ListeKto { get; }

        [DisplayName("Gliederung")]
        public GliederungListe ListeGlied { get; }

        [DisplayName("Anlagespiegel")]
        public GliederungListe ListeAnlSpiegel { get; }

        [DisplayName("Überleitung")]
        public GliederungListe ListeUeberleitung { get; }

        // The members below are read by the report calculators (ReportDataManager partials) and set by
        // the settings dialogs; written from their callers (not in the first commit).

        [DisplayName("Steuerliche Gewinnermittlung")]
        public StGewListe ListeStGew { get; }

        [DisplayName("Ergebnisverwendung")]
        public ErgebnisverwendungListe ListeErgebnisverwendung { get; }

        [DisplayName("Kapitalkontenentwicklung")]
        public KapitalkontenListe ListeKapitalkonten { get; }

        [DisplayName("Hauptabschlussübersicht")]
        public HueListe ListeHue { get; }

        [DisplayName("Umbuchungsliste")]
        public UmbListe ListeUmb { get; }

        /// <summary>Positions and accounts without a value on the first key date are left out.</summary>
        public bool HideZeroValues { get; set; }

        /// <summary>Key dates of the value columns; the first one decides HideZeroValues.</summary>
        public List<DateTime> Stichtage { get; } = new List<DateTime>();

        /// <summary>Virtual positions printed after the structure's own ones.</summary>
        public List<GliederungCalculator.IPositionwert> PositionsGliederwerteListeVirtuell { get; } = new List<GliederungCalculator.IPositionwert>();

        public override void ParseInheritedSettings(string inhString)
        {
            // Part 0: own settings (the type, the value origin, Verdichtungskonto); part 1: the list of the type.
            string[] parts = (inhString ?? string.Empty).Split(new string[] { ReportUtils.BigIsolator }, StringSplitOptions.None);
            string[] own = parts[0].Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
            int value;
            if (int.TryParse(own[0], out value))
                this.TypeBilanz = (ReportBilanzTypes)value;
            if (own.Length > 1 && int.TryParse(own[1], out value))
                this.WertHerkunft = (BuchungBilanzTypen)value;
            if (own.Length > 2)
                this.UseVerdichtungskonto = own[2] == "1";
            if (parts.Length > 1)
            {
                if (this.TypeBilanz == ReportBilanzTypes.Kontenliste)
                    this.ListeKto.Kontentyp = ReportSettingsFibu.ParseEnum<ReportKontenTypenExtended>(parts[1], 0);
                else if (this.GetListe() != null && int.TryParse(parts[1], out value))
                    this.GetListe().GliederungNr = value;
            }
        }

        public override string CreateInheritedSettings()
        {
            string ret = (int)this.TypeBilanz + ReportUtils.SmallIsolator + (int)this.WertHerkunft + ReportUtils.SmallIsolator
                         + (this.UseVerdichtungskonto ? "1" : "0") + ReportUtils.BigIsolator;
            if (this.TypeBilanz == ReportBilanzTypes.Kontenliste)
                ret += (int)this.ListeKto.Kontentyp;
            else if (this.GetListe() != null)
                ret += this.GetListe().GliederungNr;
            return ret + ReportUtils.BigIsolator;
        }

        private GliederungListe GetListe()
        {
            switch (this.TypeBilanz)
            {
                case ReportBilanzTypes.Gliederung:
                    return this.ListeGlied;
                case ReportBilanzTypes.Anlagespiegel:
                    return this.ListeAnlSpiegel;
                case ReportBilanzTypes.Ueberleitungsbilanz:
                case ReportBilanzTypes.Ueberleitungsrechnung:
                    return this.ListeUeberleitung;
                default:
                    return null;
            }
        }

        /// <summary>Einstellungen der Kontenliste.</summary>
        [Serializable]
        public sealed class KtoListe : IKontenfunktionenListe
        {
            internal KtoListe() { }

            /// <summary>Kontentyp; <see cref="ReportKontenTypenExtended.Unknown"/>: bei der Auswahl wählen.</summary>
            public ReportKontenTypenExtended Kontentyp { get; set; }

            // Written from the report calculator (BilanzKto), not in the first commit.
            private readonly List<Kontenklassen> kontenklassen = new List<Kontenklassen>();
            public bool Mit0Salden { get; set; }
            public bool HideSaldoNull { get; set; }
            public bool AlleDebKredMitSaldo { get; set; }
            /// <summary>Account range (0: open).</summary>
            public long KontoVon { get; set; }
            public long KontoBis { get; set; }

            /// <summary>Account classes printed; empty: all.</summary>
            public List<Kontenklassen> Kontenklassen
            {
                get { return this.kontenklassen; }
                // the class check boxes of the report controls write the whole selection back through their binding
                set { ReportSettingsFibu.SetKontenklassen(this.kontenklassen, value); }
            }

            public bool ContaisKontenklasse(Kontenklassen kontenklasse)
            {
                return this.kontenklassen.Count == 0 || this.kontenklassen.Contains(kontenklasse);
            }

            // Set by 026 BilanzReportControl; written from that caller.
            public string KontoSelektion { get; set; }
            public List<Kontenfunktionen> Kontenfunktionen { get; } = new List<Kontenfunktionen>();

            public void SetKontenklasse(Kontenklassen kontenklasse, bool value)
            {
                ReportSettingsFibu.SetKontenklasse(this.kontenklassen, kontenklasse, value);
            }
        }

        /// <summary>Einstellungen einer Auswertung nach Gliederung.</summary>
        [Serializable]
        public sealed class GliederungListe : IReportSettingsGliederung, INotifyPropertyChanged
        {
            private int gliederungNr;

            internal GliederungListe() { }

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>Nummer der Gliederung.</summary>
            public int GliederungNr
            {
                get { return this.gliederungNr; }
                set
                {
                    if (this.gliederungNr == value) return;
                    this.gliederungNr = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GliederungNr"));
                }
            }

            /// <summary>Id of the structure the calculator loads.</summary>
            public long GliederungId { get; set; }
            /// <summary>Set when the settings are created for a given structure (ReportManager).</summary>
            public bool CreateSettingsWithGliederung { get; set; }
            public BilanzVerdichtungen Verdichtung { get; set; }
            public BilanzBereiche Bereiche { get; set; } = BilanzBereiche.Aktiva | BilanzBereiche.Passiva | BilanzBereiche.Ertrag | BilanzBereiche.Aufwand;
            public BilanzExtraColumns ExtraColumns { get; set; }
            public BilanzPrintSteuerlGewinn SteuerlGew { get; set; }
            public bool GruppensummenInHauptspalte { get; set; }
            public bool Konsolidiert { get; set; }
            public bool VorjahreBisStichtag { get; set; }
            public int VorjahreAnzahl { get; set; }
            public bool UseVerdichtungskonto { get; set; }
            public bool OhneEinrueckung { get; set; }
            public bool BezeichnungOhneEinrueckung { get; set; }
            public bool BezeichnungOhneUmbruch { get; set; }
            public bool MitKonten { get; set; }
            public bool MitKontonummer { get; set; }
            public bool OhneKontonummer { get; set; }
            public bool MitPersonenkonten { get; set; }
            public bool MitWirtschaftsguetern { get; set; }
            public bool NurDiffKonten { get; set; }
            public bool NurBewegtePositionen { get; set; }
            public bool AnzeigeDavonPositionen { get; set; }
            public bool AnzeigeDavonPositionenVorjahr { get; set; }
            public bool OhneUebertrag { get; set; }
            public bool TKonten { get; set; }
            /// <summary>Header/footer ids of the balance sheet and the profit and loss pages (0: the list's own).</summary>
            public long HeaderBilId { get; set; }
            public long FooterBilId { get; set; }
            public long HeaderGuvId { get; set; }
            public long FooterGuvId { get; set; }

            // Set by 026 BilanzReportControl; written from that caller.
            public BilanzKommentare AnzeigeKommentare { get; set; }
            /// <summary>Ergänzende Angaben drucken (Auswahl wie <see cref="SteuerlGew"/>).</summary>
            public BilanzPrintSteuerlGewinn ErgaenzendeAng { get; set; }
            public bool LeerzeileVorKonten { get; set; }
        }

        /// <summary>Einstellungen der steuerlichen Gewinnermittlung.</summary>
        [Serializable]
        public sealed class StGewListe
        {
            internal StGewListe() { }

            public bool HideEmptyPositions { get; set; }
        }

        /// <summary>Einstellungen der Ergebnisverwendung.</summary>
        [Serializable]
        public sealed class ErgebnisverwendungListe
        {
            internal ErgebnisverwendungListe() { }

            /// <summary>Columns without movement are printed too.</summary>
            public bool UnbewegteSpalten { get; set; }
        }

        /// <summary>Einstellungen der Kapitalkontenentwicklung.</summary>
        [Serializable]
        public sealed class KapitalkontenListe
        {
            internal KapitalkontenListe() { }

            public bool HideEigenkapital { get; set; }
            public bool HideFremdkapital { get; set; }
            public bool UnbewegteKontenarten { get; set; }
            public bool SummeUnterGesellschafter { get; set; }
            public bool SeiteProGesellschafter { get; set; }
            public long HeaderEigenkapitalId { get; set; }
            public long FooterEigenkapitalId { get; set; }
            public long HeaderFremdkapitalId { get; set; }
            public long FooterFremdkapitalId { get; set; }
        }

        /// <summary>Einstellungen der Hauptabschlussübersicht.</summary>
        [Serializable]
        public sealed class HueListe : IKontenfunktionenListe
        {
            private readonly List<Kontenklassen> kontenklassen = new List<Kontenklassen>();

            internal HueListe() { }

            public BilanzPrintUmbuchungen MitUmbuchungen { get; set; }
            /// <summary>Account range (0: open).</summary>
            public long KontoVon { get; set; }
            public long KontoBis { get; set; }

            /// <summary>Account classes printed; empty: all.</summary>
            public List<Kontenklassen> Kontenklassen
            {
                get { return this.kontenklassen; }
                // the class check boxes of the report controls write the whole selection back through their binding
                set { ReportSettingsFibu.SetKontenklassen(this.kontenklassen, value); }
            }

            public bool ContaisKontenklasse(Kontenklassen kontenklasse)
            {
                return this.kontenklassen.Count == 0 || this.kontenklassen.Contains(kontenklasse);
            }

            // Set by 026 BilanzReportControl; written from that caller.
            public string KontoSelektion { get; set; }
            public List<Kontenfunktionen> Kontenfunktionen { get; } = new List<Kontenfunktionen>();

            public void SetKontenklasse(Kontenklassen kontenklasse, bool value)
            {
                ReportSettingsFibu.SetKontenklasse(this.kontenklassen, kontenklasse, value);
            }
        }

        /// <summary>Einstellungen der Umbuchungsliste (filters and sorting like the journal of ReportSettingsFibu).</summary>
        [Serializable]
        public sealed class UmbListe
        {
            internal UmbListe() { }

            public UmbListeBuchungsarten Buchungsart { get; set; }
            public string Konto { get; set; }
            public string Steuerschluessel { get; set; }
            public string Kostenstelle { get; set; }
            public string Kostentraeger { get; set; }
            public string SearchInBelegNr1 { get; set; }
            public string SearchInText { get; set; }
            public long NummerVon { get; set; }
            public long NummerBis { get; set; }
            public ReportColumnType SortColumn { get; set; }
            public bool SortDesc { get; set; }

            // Set by 026 BilanzReportControl; written from that caller.
            public string KontoSelektion { get; set; }
            /// <summary>Datumsbereich (<see cref="DateTime.MinValue"/>: offen).</summary>
            public DateTime DatumVon { get; set; }
            public DateTime DatumBis { get; set; }
        }

        // guess: the enums below are written from their callers; members and values as the callers name them
        public enum BilanzVerdichtungen
        {
            OhneVerdichtung = 0,
            OhneKontenausweis,
            Gruppenverdichtung,
            Hauptverdichtung,
            Kurzform,
            OhneSummen,
            NoData,
            // the asset schedule's detail level "accounts with assets" (ReportListeAnlSpiegelDetailStufen of another version)
            KontosFirmenwerte,
        }

        [Flags]
        public enum BilanzBereiche
        {
            NoData = 0,
            Aktiva = 1,
            Passiva = 2,
            Ertrag = 4,
            Aufwand = 8,
        }

        [Flags]
        public enum BilanzExtraColumns
        {
            None = 0,
            Vorspalte = 1,
            // guess: the values of the report control's percent and previous-year difference columns
            ProzentUebSummeTot = 2,
            ProzentUebSummeGrp = 4,
            DifferenzBetrag = 8,
            DifferenzProzent = 16,
        }

        public enum BilanzPrintSteuerlGewinn
        {
            NoPrint = 0,
            Print,
            PrintNewPage,
        }

        // guess: the kinds of comments the report control offers (what a comment can be attached to, as GliederungKontoKommentar.ReweKommentarZuordnung)
        public enum BilanzKommentare
        {
            Keine = 0,
            Gliederungsposition,
            Konto,
            Alle,
        }

        public enum BilanzPrintUmbuchungen
        {
            None = 0,
            MitUmbuchungen,
            MitUmbuchungenUndText,
        }

        public enum UmbListeBuchungsarten
        {
            Alle = 0,
            Umbuchungen,
            EbJvz,
            BP,
        }
    }
}
