using System;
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
        public sealed class KtoListe
        {
            internal KtoListe() { }

            /// <summary>Kontentyp; <see cref="ReportKontenTypenExtended.Unknown"/>: bei der Auswahl wählen.</summary>
            public ReportKontenTypenExtended Kontentyp { get; set; }
        }

        /// <summary>Einstellungen einer Auswertung nach Gliederung.</summary>
        [Serializable]
        public sealed class GliederungListe
        {
            internal GliederungListe() { }

            /// <summary>Nummer der Gliederung.</summary>
            public int GliederungNr { get; set; }
        }
    }
}
