using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Einstellungen der Fibu-Auswertungen (<see cref="ReportFibu"/>). Eigene Einstellung ist die Unterart;
    /// dazu die Einstellungen der Liste, die zur Unterart gehört.
    /// </summary>
    [Serializable]
    public sealed class ReportSettingsFibu : ReportSettingsBase
    {
        private ReportFibuTypes typeFibu;
        private BuchungBilanzTypen wertHerkunft = BuchungBilanzTypen.Finanzbuchhaltung;
        private bool useVerdichtungskonto;

        internal ReportSettingsFibu(ReportFibuTypes typeFibu)
        {
            this.typeFibu = typeFibu;
            this.ListeKto = new KtoListe();
            this.ListeBwa = new BwaListe();
            this.ListeOpos = new OposListe();
            this.ListeErf = new ErfListe();
            this.ListeSaldenbilanz = new SaldenbilanzListe();
            this.ListeDauerbuchungen = new DauerbuchungenListe();
            this.ListeRap = new RapListe();
            this.ListeInfobrief = new InfobriefListe();
        }

        public override ReportTypes Type { get { return ReportTypes.Fibu; } }

        /// <summary>Unterart der Auswertung.</summary>
        public ReportFibuTypes TypeFibu
        {
            get { return this.typeFibu; }
            set
            {
                if (this.typeFibu != value)
                {
                    this.typeFibu = value;
                    this.OnPropertyChanged("TypeFibu");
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
                // The Fibu types map to the catalogue entries of the same name; Kontenliste and
                // Saldenbilanz to the Fibu balance list.
                switch (this.TypeFibu)
                {
                    case ReportFibuTypes.Kontenliste:
                    case ReportFibuTypes.Saldenbilanz:
                        return ProzAuswertungstyp.FibuSaldenliste;
                    case ReportFibuTypes.Erfassungsliste:
                        return ProzAuswertungstyp.Erfassungsliste;
                    case ReportFibuTypes.BWA:
                        return ProzAuswertungstyp.BWA;
                    case ReportFibuTypes.Oposliste:
                        return ProzAuswertungstyp.Oposliste;
                    case ReportFibuTypes.Dauerbuchungen:
                        return ProzAuswertungstyp.Dauerbuchungen;
                    case ReportFibuTypes.Rechnungsabgrenzungen:
                        return ProzAuswertungstyp.Rechnungsabgrenzungen;
                    case ReportFibuTypes.Infobrief:
                        return ProzAuswertungstyp.Infobrief;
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

        [DisplayName("BWA")]
        public BwaListe ListeBwa { get; }

        [DisplayName("OP-Liste")]
        public OposListe ListeOpos { get; }

        // The lists below are set by 026 FibuReportControl; written from that caller (not in the first commit).

        [DisplayName("Saldenbilanz")]
        public SaldenbilanzListe ListeSaldenbilanz { get; }

        [DisplayName("Dauerbuchungen")]
        public DauerbuchungenListe ListeDauerbuchungen { get; }

        [DisplayName("Rechnungsabgrenzungen")]
        public RapListe ListeRap { get; }

        [DisplayName("Info-Brief")]
        public InfobriefListe ListeInfobrief { get; }

        public override void ParseInheritedSettings(string inhString)
        {
            // Part 0: own settings (the type, the value origin, Verdichtungskonto); part 1: the list of the type.
            string[] parts = (inhString ?? string.Empty).Split(new string[] { ReportUtils.BigIsolator }, StringSplitOptions.None);
            string[] own = parts[0].Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
            int value;
            if (int.TryParse(own[0], out value))
                this.TypeFibu = (ReportFibuTypes)value;
            if (own.Length > 1 && int.TryParse(own[1], out value))
                this.WertHerkunft = (BuchungBilanzTypen)value;
            if (own.Length > 2)
                this.UseVerdichtungskonto = own[2] == "1";
            if (parts.Length > 1)
            {
                if (this.TypeFibu == ReportFibuTypes.Kontenliste)
                    this.ListeKto.Kontentyp = ParseEnum<ReportKontenTypenExtended>(parts[1], 0);
                else if (this.TypeFibu == ReportFibuTypes.Oposliste)
                    this.ListeOpos.Kontentyp = ParseEnum<ReportKontenTypenExtended>(parts[1], 0);
                else if (this.TypeFibu == ReportFibuTypes.BWA)
                {
                    int nr;
                    string[] bwa = parts[1].Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
                    if (int.TryParse(bwa[0], out nr))
                        this.ListeBwa.GliederungNr = nr;
                    this.ListeBwa.KostenstellenHandling = ParseEnum<BwaListeKostenstellenHandling>(parts[1], 1);
                }
            }
        }

        public override string CreateInheritedSettings()
        {
            string ret = (int)this.TypeFibu + ReportUtils.SmallIsolator + (int)this.WertHerkunft + ReportUtils.SmallIsolator
                         + (this.UseVerdichtungskonto ? "1" : "0") + ReportUtils.BigIsolator;
            if (this.TypeFibu == ReportFibuTypes.Kontenliste)
                ret += (int)this.ListeKto.Kontentyp;
            else if (this.TypeFibu == ReportFibuTypes.Oposliste)
                ret += (int)this.ListeOpos.Kontentyp;
            else if (this.TypeFibu == ReportFibuTypes.BWA)
                ret += this.ListeBwa.GliederungNr + ReportUtils.SmallIsolator + (int)this.ListeBwa.KostenstellenHandling;
            return ret + ReportUtils.BigIsolator;
        }

        /// <summary>Einstellungen der Erfassungsliste (journal); read by ReportDataManager.FibuErf.</summary>
        [DisplayName("Erfassungsliste")]
        public ErfListe ListeErf { get; }

        internal static T ParseEnum<T>(string text, int index) where T : struct
        {
            string[] fields = (text ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
            int value;
            return index < fields.Length && int.TryParse(fields[index], out value) ? (T)Enum.ToObject(typeof(T), value) : default(T);
        }

        /// <summary>Behandlung der Kostenstellen in der BWA (Zahlen geraten).</summary>
        public enum BwaListeKostenstellenHandling
        {
            [Description("-")]
            Unknown = 0,
            Gesamt = 1,
            EinzelKostenstellen = 2,
            SummenKostenstellen = 3,
            ChefauswertungZusamm = 4,
            ChefauswertungGetrennt = 5,
        }

        /// <summary>Einstellungen der Kontenliste.</summary>
        [Serializable]
        public sealed class KtoListe : IKontenfunktionenListe
        {
            internal KtoListe() { }

            /// <summary>Kontentyp; <see cref="ReportKontenTypenExtended.Unknown"/>: bei der Auswahl wählen.</summary>
            public ReportKontenTypenExtended Kontentyp { get; set; }

            // Written from the report calculators (ReportDataManager.FibuKto, BilanzKto), not in the first commit.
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
                set { SetKontenklassen(this.kontenklassen, value); }
            }

            public bool ContaisKontenklasse(Kontenklassen kontenklasse)
            {
                return this.kontenklassen.Count == 0 || this.kontenklassen.Contains(kontenklasse);
            }

            // Set by 026 FibuReportControl; written from that caller.
            public string KontoSelektion { get; set; }
            public bool OhneUmbuchungenAusAbschluss { get; set; }
            public KtoListeWerteLaut WerteLaut { get; set; }
            public string Kostenstelle { get; set; }
            public string Kostentraeger { get; set; }
            public string KostenstelleSelektion { get; set; }
            public string KostentraegerSelektion { get; set; }
            public bool KostenstelleGruppenauswertung { get; set; }
            public bool KostentraegerGruppenauswertung { get; set; }
            public List<Kontenfunktionen> Kontenfunktionen { get; } = new List<Kontenfunktionen>();

            public void SetKontenklasse(Kontenklassen kontenklasse, bool value)
            {
                ReportSettingsFibu.SetKontenklasse(this.kontenklassen, kontenklasse, value);
            }
        }

        /// <summary>
        /// Nimmt eine Kontenklasse in die Auswahl auf oder nimmt sie heraus. Die leere Auswahl steht für alle Klassen:
        /// wird dort eine Klasse abgewählt, bleiben die übrigen gewählt.
        /// </summary>
        internal static void SetKontenklasse(List<Kontenklassen> kontenklassen, Kontenklassen kontenklasse, bool value)
        {
            if (kontenklassen.Count == 0)
            {
                if (value) return;
                foreach (Kontenklassen k in Enum.GetValues(typeof(Kontenklassen)))
                    if (k != Vallalia.Kontenklassen.None && k != kontenklasse) kontenklassen.Add(k);
                return;
            }
            if (value && !kontenklassen.Contains(kontenklasse))
                kontenklassen.Add(kontenklasse);
            else if (!value)
                kontenklassen.Remove(kontenklasse);
        }

        internal static void SetKontenklassen(List<Kontenklassen> kontenklassen, IEnumerable<Kontenklassen> value)
        {
            if (ReferenceEquals(kontenklassen, value)) return;
            kontenklassen.Clear();
            if (value != null) kontenklassen.AddRange(value);
        }

        /// <summary>Einstellungen der Saldenbilanz (Kontenbereich, -klassen und -funktionen wie die Kontenliste).</summary>
        [Serializable]
        public sealed class SaldenbilanzListe : IKontenfunktionenListe
        {
            private readonly List<Kontenklassen> kontenklassen = new List<Kontenklassen>();

            internal SaldenbilanzListe() { }

            public long KontoVon { get; set; }
            public long KontoBis { get; set; }
            public string KontoSelektion { get; set; }
            public List<Kontenfunktionen> Kontenfunktionen { get; } = new List<Kontenfunktionen>();

            /// <summary>Account classes printed; empty: all.</summary>
            public List<Kontenklassen> Kontenklassen
            {
                get { return this.kontenklassen; }
                // the class check boxes of the report controls write the whole selection back through their binding
                set { SetKontenklassen(this.kontenklassen, value); }
            }

            public bool ContaisKontenklasse(Kontenklassen kontenklasse)
            {
                return this.kontenklassen.Count == 0 || this.kontenklassen.Contains(kontenklasse);
            }

            public void SetKontenklasse(Kontenklassen kontenklasse, bool value)
            {
                ReportSettingsFibu.SetKontenklasse(this.kontenklassen, kontenklasse, value);
            }
        }

        /// <summary>Einstellungen der BWA.</summary>
        [Serializable]
        public sealed class BwaListe : INotifyPropertyChanged
        {
            private int gliederungNr;

            internal BwaListe() { }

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

            /// <summary>Behandlung der Kostenstellen.</summary>
            public BwaListeKostenstellenHandling KostenstellenHandling { get; set; }

            // Written from the report calculator (ReportDataManagerFibu_BWA_, ReportManager), not in the first commit.
            public long GliederungId { get; set; }
            public bool CreateSettingsWithGliederung { get; set; }
            public bool MitKonten { get; set; }
            public bool UseVerdichtungskonto { get; set; }
            /// <summary>Cost centre / cost unit range text (empty: all).</summary>
            public string Kostenstelle { get; set; }
            public string Kostentraeger { get; set; }
            public bool KostenstelleTraegerKumulationVorjahre { get; set; }

            // Set by 026 FibuReportControl; written from that caller.
            public bool OhneUmbuchungenAusAbschluss { get; set; }
            public BwaListeAlternativeWerteherkunft AlternativeWertHerkunft { get; set; }
            public bool Konsolidiert { get; set; }
            public string KostenstelleSelektion { get; set; }
            public string KostentraegerSelektion { get; set; }
            public bool KostenstelleGruppenauswertung { get; set; }
            public bool KostentraegerGruppenauswertung { get; set; }
            public BwaListeExtraColumns ExtraColumns { get; set; }
            /// <summary>Date range of the evaluation (DateTime.MinValue: open).</summary>
            public DateTime DatumVon { get; set; }
            public DateTime DatumBis { get; set; }
        }

        /// <summary>Einstellungen der OP-Liste.</summary>
        [Serializable]
        public sealed class OposListe
        {
            internal OposListe() { }

            /// <summary>Kontentyp; <see cref="ReportKontenTypenExtended.Unknown"/>: bei der Auswahl wählen.</summary>
            public ReportKontenTypenExtended Kontentyp { get; set; }

            // Written from the report calculator (FibuOpos), not in the first commit.
            public long KontoNrVon { get; set; }
            public long KontoNrBis { get; set; }
            public string KontoSelektion { get; set; }
            public OposAnzeigeoptionen OposAnzeigeoption { get; set; }
            public OposVerdichtungen Verdichtung { get; set; }
            public bool DruckErfassungstext { get; set; }
            public bool DruckAdresse { get; set; }
            public bool DruckSumme { get; set; }
            public ReportColumnType SortierungKonten { get; set; }
            public bool SortierungKontenDesc { get; set; }
            public ReportColumnType SortierungBelege { get; set; }
            public bool SortierungBelegeDesc { get; set; }

            /// <summary>Sort columns of the accounts, as OposKontoComparer (ReportDataManager.FibuOpos) sorts them.</summary>
            public List<ReportColumnType> GetSortableKontoColumns()
            {
                return new List<ReportColumnType> { ReportColumnType.KontoNr, ReportColumnType.KontoBez, ReportColumnType.OposRechnung, ReportColumnType.OposZahlung, ReportColumnType.Skonto, ReportColumnType.OposRestbetrag };
            }

            /// <summary>Sort columns of the documents, as OposBelegComparer (ReportDataManager.FibuOpos) sorts them.</summary>
            public List<ReportColumnType> GetSortableBelegColumns()
            {
                return new List<ReportColumnType> { ReportColumnType.Belegdatum, ReportColumnType.Belegnummer, ReportColumnType.Faelligkeitsdatum, ReportColumnType.Mahnzaehler, ReportColumnType.OposRechnung, ReportColumnType.OposZahlung, ReportColumnType.Skonto, ReportColumnType.OposRestbetrag };
            }
        }

        /// <summary>Einstellungen der Erfassungsliste (filters and sorting of the journal).</summary>
        [Serializable]
        public sealed class ErfListe
        {
            internal ErfListe() { }

            public ErfListeAnzeigeGeloeschte AnzeigeGeloeschte { get; set; }
            public bool AnzeigeProtokollGeloeschterDoks { get; set; }
            /// <summary>Only postings created by this user (empty: all).</summary>
            public string UserDbInitialCreated { get; set; }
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

            // Set by 026 FibuReportControl; written from that caller.
            public string KontoSelektion { get; set; }
            public bool OhneUmbuchungenAusAbschluss { get; set; }
            public BuchungSearchDates SearchDate { get; set; }
            public string KostenstelleSelektion { get; set; }
            public string KostentraegerSelektion { get; set; }
            public bool KostenstelleGruppenauswertung { get; set; }
            public bool KostentraegerGruppenauswertung { get; set; }
            public ErfListeAnzeigeKorrekturen AnzeigeKorrekturen { get; set; }
            /// <summary>Date range of the postings (DateTime.MinValue: open).</summary>
            public DateTime DatumVon { get; set; }
            public DateTime DatumBis { get; set; }

            /// <summary>Sort columns of the journal (ReportDataManagerFibuErf sorts by any posting value).</summary>
            public List<ReportColumnType> GetSortableColumns()
            {
                return new List<ReportColumnType> { ReportColumnType.Erfassungsnummer, ReportColumnType.Belegdatum, ReportColumnType.Belegnummer, ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.Betrag, ReportColumnType.Erfassungstext };
            }
        }

        /// <summary>Einstellungen der Dauerbuchungsliste.</summary>
        [Serializable]
        public sealed class DauerbuchungenListe
        {
            internal DauerbuchungenListe() { }

            public ReportColumnType SortColumn { get; set; }
            public bool SortDesc { get; set; }
            public ErfListeAnzeigeGeloeschte AnzeigeGeloeschte { get; set; }

            public List<ReportColumnType> GetSortableColumns()
            {
                return new List<ReportColumnType> { ReportColumnType.Erfassungsnummer, ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.Betrag, ReportColumnType.Intervall, ReportColumnType.Erfassungstext };
            }
        }

        /// <summary>Einstellungen der Liste der Rechnungsabgrenzungen.</summary>
        [Serializable]
        public sealed class RapListe
        {
            internal RapListe() { }

            public ReportColumnType SortColumn { get; set; }
            public bool SortDesc { get; set; }
            public ErfListeAnzeigeGeloeschte AnzeigeGeloeschte { get; set; }
            public bool Summenzeile { get; set; }
            /// <summary>Account range (0: open).</summary>
            public long KontoVon { get; set; }
            public long KontoBis { get; set; }

            public List<ReportColumnType> GetSortableColumns()
            {
                return new List<ReportColumnType> { ReportColumnType.Erfassungsnummer, ReportColumnType.KontoNr, ReportColumnType.GKontoNr, ReportColumnType.RapBetragBildung, ReportColumnType.RapBetragAktiviert, ReportColumnType.RapBetragOffen };
            }
        }

        /// <summary>Einstellungen der Info-Briefe.</summary>
        [Serializable]
        public sealed class InfobriefListe
        {
            internal InfobriefListe() { }

            public ReportColumnType SortColumn { get; set; }
            public bool SortDesc { get; set; }
            public InfobriefKommentare Kommentare { get; set; }
            /// <summary>Number of answer lines printed per entry.</summary>
            public int Antwortzeilen { get; set; }

            public List<ReportColumnType> GetSortableColumns()
            {
                return new List<ReportColumnType> { ReportColumnType.KontoNr, ReportColumnType.Belegdatum, ReportColumnType.Belegnummer, ReportColumnType.Betrag };
            }
        }

        // guess: the enums below are written from their callers; members and values as the callers name them
        public enum ErfListeAnzeigeGeloeschte
        {
            Hide = 0,
            ShowWithInfo,
            ShowOnly,
            ShowOnlyWithInfo,
        }

        public enum OposAnzeigeoptionen
        {
            NurOffeneOpos = 0,
            MitAusgeglicheneOpos,
        }

        public enum KtoListeWerteLaut
        {
            Buchungsdatum = 0,
            Belegdatum,
            Leistungsdatum,
        }

        public enum BwaListeAlternativeWerteherkunft
        {
            Keine = 0,
            VorigesJahr,
            AbschlussbuchungenOhneEb,
        }

        [Flags]
        public enum BwaListeExtraColumns
        {
            None = 0,
            ProzentUebSummeTot = 1,
            ProzentUebSummeGrp = 2,
        }

        public enum ErfListeAnzeigeKorrekturen
        {
            Alle = 0,
            OhneKorrekturen,
            NurKorrekturen,
        }

        public enum InfobriefKommentare
        {
            Alle = 0,
            NurMitKommentar,
            NurOhneKommentar,
        }

        public enum OposVerdichtungen
        {
            None = 0,
            Konto,
            Rechnung,
        }
    }
}
