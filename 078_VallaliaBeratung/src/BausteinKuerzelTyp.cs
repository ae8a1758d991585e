using System;
using System.Diagnostics;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Kind of a placeholder (Baustein-Kürzel): its number, the code written between the hash
    /// marks in a text ("#Kuerzel#" or "#Kuerzel(arguments)#"), its description, the programs
    /// (<see cref="BausteinProgrammKategorien"/>) that offer it, and whether its value is always
    /// RTF (tables, charts, text blocks). Two kinds are the same when their numbers are equal, so
    /// that kinds built again (as the notice kinds are) compare equal to the ones held.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{Nummer}: {Kuerzel}")]
    public sealed partial class BausteinKuerzelTyp : IEquatable<BausteinKuerzelTyp>
    {
        private readonly int nummer;
        private readonly string kuerzel;
        private readonly string beschreibung;
        private readonly BausteinProgrammKategorien kategorie;
        private readonly bool alwaysRtf;
        private string toolTip = string.Empty;

        public BausteinKuerzelTyp(int nummer, string kuerzel, string beschreibung, BausteinProgrammKategorien kategorie)
            : this(nummer, kuerzel, beschreibung, kategorie, false)
        {
        }

        internal BausteinKuerzelTyp(int nummer, string kuerzel, string beschreibung, BausteinProgrammKategorien kategorie, bool alwaysRtf)
        {
            this.nummer = nummer;
            this.kuerzel = kuerzel;
            this.beschreibung = beschreibung;
            this.kategorie = kategorie;
            this.alwaysRtf = alwaysRtf;
        }

        public int Nummer
        {
            get { return this.nummer; }
        }

        public string Kuerzel
        {
            get { return this.kuerzel; }
        }

        public string Beschreibung
        {
            get { return this.beschreibung; }
        }

        public BausteinProgrammKategorien Kategorie
        {
            get { return this.kategorie; }
        }

        /// <summary>
        /// True where the value is RTF whatever the target text (tables, charts, text blocks);
        /// such placeholders cannot stand inside a formula.
        /// </summary>
        public bool AlwaysRtf
        {
            get { return this.alwaysRtf; }
        }

        /// <summary>
        /// Hint shown over the placeholder in the placeholder lists; empty when there is none.
        /// </summary>
        public string ToolTip
        {
            get { return this.toolTip; }
            internal set { this.toolTip = value ?? string.Empty; }
        }

        public bool Equals(BausteinKuerzelTyp other)
        {
            return !ReferenceEquals(other, null) && other.nummer == this.nummer;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as BausteinKuerzelTyp);
        }

        public override int GetHashCode()
        {
            return this.nummer;
        }

        public static bool operator ==(BausteinKuerzelTyp a, BausteinKuerzelTyp b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(BausteinKuerzelTyp a, BausteinKuerzelTyp b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return this.kuerzel;
        }

        // The kinds the placeholder classes handle. Numbers (in the order the placeholder
        // collection adds them), codes (the member names), descriptions, program categories and
        // the AlwaysRtf flags are a guess; the notice kinds are numbered from 1000 up
        // (GetBescheidKuerzel), the booking and dunning kinds from 901.
        public static readonly BausteinKuerzelTyp Beraterdaten = new BausteinKuerzelTyp(1, "Beraterdaten", "Beraterdaten", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp MandantAll = new BausteinKuerzelTyp(2, "MandantAll", "Mandant All", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantFirma = new BausteinKuerzelTyp(3, "MandantFirma", "Mandant Firma", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantNummer = new BausteinKuerzelTyp(4, "MandantNummer", "Mandant Nummer", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantMandName = new BausteinKuerzelTyp(5, "MandantMandName", "Mandant Mand Name", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantAdrAnrede = new BausteinKuerzelTyp(6, "MandantAdrAnrede", "Mandant Adr Anrede", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantTitel = new BausteinKuerzelTyp(7, "MandantTitel", "Mandant Titel", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantName = new BausteinKuerzelTyp(8, "MandantName", "Mandant Name", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantVorname = new BausteinKuerzelTyp(9, "MandantVorname", "Mandant Vorname", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantStrasse = new BausteinKuerzelTyp(10, "MandantStrasse", "Mandant Strasse", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantPLZ = new BausteinKuerzelTyp(11, "MandantPLZ", "Mandant PLZ", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantOrt = new BausteinKuerzelTyp(12, "MandantOrt", "Mandant Ort", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantLand = new BausteinKuerzelTyp(13, "MandantLand", "Mandant Land", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantBranche = new BausteinKuerzelTyp(14, "MandantBranche", "Mandant Branche", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantBriefanrede = new BausteinKuerzelTyp(15, "MandantBriefanrede", "Mandant Briefanrede", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantBankverbindung = new BausteinKuerzelTyp(16, "MandantBankverbindung", "Mandant Bankverbindung", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantLizenz = new BausteinKuerzelTyp(17, "MandantLizenz", "Mandant Lizenz", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp Hebesatz = new BausteinKuerzelTyp(18, "Hebesatz", "Hebesatz", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantKontenrahmen = new BausteinKuerzelTyp(19, "MandantKontenrahmen", "Mandant Kontenrahmen", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantUSTId = new BausteinKuerzelTyp(20, "MandantUSTId", "Mandant USTId", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantGruendungsdatum = new BausteinKuerzelTyp(21, "MandantGruendungsdatum", "Mandant Gruendungsdatum", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantKommunikationsverbindung = new BausteinKuerzelTyp(22, "MandantKommunikationsverbindung", "Mandant Kommunikationsverbindung", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantGroessenklasse = new BausteinKuerzelTyp(23, "MandantGroessenklasse", "Mandant Groessenklasse", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MdBerGesellschaftervertrag = new BausteinKuerzelTyp(24, "MdBerGesellschaftervertrag", "Md Ber Gesellschaftervertrag", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerRechtsform = new BausteinKuerzelTyp(25, "MdBerRechtsform", "Md Ber Rechtsform", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerRegistereintrag = new BausteinKuerzelTyp(26, "MdBerRegistereintrag", "Md Ber Registereintrag", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerAnzAngestellte = new BausteinKuerzelTyp(27, "MdBerAnzAngestellte", "Md Ber Anz Angestellte", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerAnzArbeiter = new BausteinKuerzelTyp(28, "MdBerAnzArbeiter", "Md Ber Anz Arbeiter", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerAnzAzubi = new BausteinKuerzelTyp(29, "MdBerAnzAzubi", "Md Ber Anz Azubi", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerBeschaeftigte = new BausteinKuerzelTyp(30, "MdBerBeschaeftigte", "Md Ber Beschaeftigte", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerDelkredere = new BausteinKuerzelTyp(31, "MdBerDelkredere", "Md Ber Delkredere", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerBetriebsflaeche = new BausteinKuerzelTyp(32, "MdBerBetriebsflaeche", "Md Ber Betriebsflaeche", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerGewaehrleistung1 = new BausteinKuerzelTyp(33, "MdBerGewaehrleistung1", "Md Ber Gewaehrleistung 1", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerGegenstandUnter = new BausteinKuerzelTyp(34, "MdBerGegenstandUnter", "Md Ber Gegenstand Unter", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerGeschaeftsjahr = new BausteinKuerzelTyp(35, "MdBerGeschaeftsjahr", "Md Ber Geschaeftsjahr", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerZusatzdaten = new BausteinKuerzelTyp(36, "MdBerZusatzdaten", "Md Ber Zusatzdaten", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp MdBerGuVFormat = new BausteinKuerzelTyp(37, "MdBerGuVFormat", "Md Ber Gu VFormat", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp SachbearbeiterNr = new BausteinKuerzelTyp(38, "SachbearbeiterNr", "Sachbearbeiter Nr", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp SachbearbeiterName = new BausteinKuerzelTyp(39, "SachbearbeiterName", "Sachbearbeiter Name", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp SachbearbeiterVorname = new BausteinKuerzelTyp(40, "SachbearbeiterVorname", "Sachbearbeiter Vorname", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp SachbearbeiterDurchwahl = new BausteinKuerzelTyp(41, "SachbearbeiterDurchwahl", "Sachbearbeiter Durchwahl", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerAll = new BausteinKuerzelTyp(42, "GeschaeftsfuehrerAll", "Geschaeftsfuehrer All", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerVornameName = new BausteinKuerzelTyp(43, "GeschaeftsfuehrerVornameName", "Geschaeftsfuehrer Vorname Name", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerNummer = new BausteinKuerzelTyp(44, "GeschaeftsfuehrerNummer", "Geschaeftsfuehrer Nummer", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerTitel = new BausteinKuerzelTyp(45, "GeschaeftsfuehrerTitel", "Geschaeftsfuehrer Titel", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerAnrede = new BausteinKuerzelTyp(46, "GeschaeftsfuehrerAnrede", "Geschaeftsfuehrer Anrede", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerName = new BausteinKuerzelTyp(47, "GeschaeftsfuehrerName", "Geschaeftsfuehrer Name", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerVorname = new BausteinKuerzelTyp(48, "GeschaeftsfuehrerVorname", "Geschaeftsfuehrer Vorname", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerStrasse = new BausteinKuerzelTyp(49, "GeschaeftsfuehrerStrasse", "Geschaeftsfuehrer Strasse", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerPLZ = new BausteinKuerzelTyp(50, "GeschaeftsfuehrerPLZ", "Geschaeftsfuehrer PLZ", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerOrt = new BausteinKuerzelTyp(51, "GeschaeftsfuehrerOrt", "Geschaeftsfuehrer Ort", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerBeruf = new BausteinKuerzelTyp(52, "GeschaeftsfuehrerBeruf", "Geschaeftsfuehrer Beruf", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerTelefon = new BausteinKuerzelTyp(53, "GeschaeftsfuehrerTelefon", "Geschaeftsfuehrer Telefon", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerZeiBericht = new BausteinKuerzelTyp(54, "GeschaeftsfuehrerZeiBericht", "Geschaeftsfuehrer Zei Bericht", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerZeiBerBetrag = new BausteinKuerzelTyp(55, "GeschaeftsfuehrerZeiBerBetrag", "Geschaeftsfuehrer Zei Ber Betrag", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerSeit = new BausteinKuerzelTyp(56, "GeschaeftsfuehrerSeit", "Geschaeftsfuehrer Seit", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerBis = new BausteinKuerzelTyp(57, "GeschaeftsfuehrerBis", "Geschaeftsfuehrer Bis", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerTabelle = new BausteinKuerzelTyp(58, "GeschaeftsfuehrerTabelle", "Geschaeftsfuehrer Tabelle", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer, true);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerTypenbezeichnung = new BausteinKuerzelTyp(59, "GeschaeftsfuehrerTypenbezeichnung", "Geschaeftsfuehrer Typenbezeichnung", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GeschaeftsfuehrerVerknuepfung = new BausteinKuerzelTyp(60, "GeschaeftsfuehrerVerknuepfung", "Geschaeftsfuehrer Verknuepfung", BausteinProgrammKategorien.GruppeGeschaeftsfuehrer);
        public static readonly BausteinKuerzelTyp GesellschafterAll = new BausteinKuerzelTyp(61, "GesellschafterAll", "Gesellschafter All", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellAdrAnrede = new BausteinKuerzelTyp(62, "GesellAdrAnrede", "Gesell Adr Anrede", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterVornameName = new BausteinKuerzelTyp(63, "GesellschafterVornameName", "Gesellschafter Vorname Name", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterNummer = new BausteinKuerzelTyp(64, "GesellschafterNummer", "Gesellschafter Nummer", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterTitel = new BausteinKuerzelTyp(65, "GesellschafterTitel", "Gesellschafter Titel", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellTitel = new BausteinKuerzelTyp(66, "GesellTitel", "Gesell Titel", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterName = new BausteinKuerzelTyp(67, "GesellschafterName", "Gesellschafter Name", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterVorname = new BausteinKuerzelTyp(68, "GesellschafterVorname", "Gesellschafter Vorname", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellBranche = new BausteinKuerzelTyp(69, "GesellBranche", "Gesell Branche", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterStrasse = new BausteinKuerzelTyp(70, "GesellschafterStrasse", "Gesellschafter Strasse", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellStrassePostfach = new BausteinKuerzelTyp(71, "GesellStrassePostfach", "Gesell Strasse Postfach", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterPLZ = new BausteinKuerzelTyp(72, "GesellschafterPLZ", "Gesellschafter PLZ", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterOrt = new BausteinKuerzelTyp(73, "GesellschafterOrt", "Gesellschafter Ort", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellPLZOrt = new BausteinKuerzelTyp(74, "GesellPLZOrt", "Gesell PLZOrt", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellLand = new BausteinKuerzelTyp(75, "GesellLand", "Gesell Land", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellBriefanrede = new BausteinKuerzelTyp(76, "GesellBriefanrede", "Gesell Briefanrede", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterStammBetr = new BausteinKuerzelTyp(77, "GesellschafterStammBetr", "Gesellschafter Stamm Betr", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterStammProz = new BausteinKuerzelTyp(78, "GesellschafterStammProz", "Gesellschafter Stamm Proz", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterZinDarlehen = new BausteinKuerzelTyp(79, "GesellschafterZinDarlehen", "Gesellschafter Zin Darlehen", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterZinTantiemen = new BausteinKuerzelTyp(80, "GesellschafterZinTantiemen", "Gesellschafter Zin Tantiemen", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterAbDatum = new BausteinKuerzelTyp(81, "GesellschafterAbDatum", "Gesellschafter Ab Datum", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterBisDatum = new BausteinKuerzelTyp(82, "GesellschafterBisDatum", "Gesellschafter Bis Datum", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellSteuernummer = new BausteinKuerzelTyp(83, "GesellSteuernummer", "Gesell Steuernummer", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellSteuerId = new BausteinKuerzelTyp(84, "GesellSteuerId", "Gesell Steuer Id", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellFinanzamt = new BausteinKuerzelTyp(85, "GesellFinanzamt", "Gesell Finanzamt", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellZeichnernummer = new BausteinKuerzelTyp(86, "GesellZeichnernummer", "Gesell Zeichnernummer", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellBeteiligungsschluessel = new BausteinKuerzelTyp(87, "GesellBeteiligungsschluessel", "Gesell Beteiligungsschluessel", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellRechtsform = new BausteinKuerzelTyp(88, "GesellRechtsform", "Gesell Rechtsform", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellschafterTabelle = new BausteinKuerzelTyp(89, "GesellschafterTabelle", "Gesellschafter Tabelle", BausteinProgrammKategorien.GruppeGesellschafter, true);
        public static readonly BausteinKuerzelTyp GesellTypenbezeichnung = new BausteinKuerzelTyp(90, "GesellTypenbezeichnung", "Gesell Typenbezeichnung", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellVerknuepfung = new BausteinKuerzelTyp(91, "GesellVerknuepfung", "Gesell Verknuepfung", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp FinanzaemterAll = new BausteinKuerzelTyp(92, "FinanzaemterAll", "Finanzaemter All", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp FinanzaemterName = new BausteinKuerzelTyp(93, "FinanzaemterName", "Finanzaemter Name", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp FinanzaemterNummern = new BausteinKuerzelTyp(94, "FinanzaemterNummern", "Finanzaemter Nummern", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp Steuerarten = new BausteinKuerzelTyp(95, "Steuerarten", "Steuerarten", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp Steuernummern = new BausteinKuerzelTyp(96, "Steuernummern", "Steuernummern", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp FinanzaemterBundesland = new BausteinKuerzelTyp(97, "FinanzaemterBundesland", "Finanzaemter Bundesland", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp FinanzaemterStrasse = new BausteinKuerzelTyp(98, "FinanzaemterStrasse", "Finanzaemter Strasse", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp FinanzaemterPLZ = new BausteinKuerzelTyp(99, "FinanzaemterPLZ", "Finanzaemter PLZ", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp FinanzaemterOrt = new BausteinKuerzelTyp(100, "FinanzaemterOrt", "Finanzaemter Ort", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp FinanzaemterBank = new BausteinKuerzelTyp(101, "FinanzaemterBank", "Finanzaemter Bank", BausteinProgrammKategorien.GruppeFinanzaemter);
        public static readonly BausteinKuerzelTyp PersKtoNr = new BausteinKuerzelTyp(102, "PersKtoNr", "Pers Kto Nr", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp PersKtoAdr = new BausteinKuerzelTyp(103, "PersKtoAdr", "Pers Kto Adr", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp AdrAdr = new BausteinKuerzelTyp(104, "AdrAdr", "Adr Adr", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrAdrAnrede = new BausteinKuerzelTyp(105, "AdrAdrAnrede", "Adr Adr Anrede", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrTitel = new BausteinKuerzelTyp(106, "AdrTitel", "Adr Titel", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrName = new BausteinKuerzelTyp(107, "AdrName", "Adr Name", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrVorname = new BausteinKuerzelTyp(108, "AdrVorname", "Adr Vorname", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrFirma = new BausteinKuerzelTyp(109, "AdrFirma", "Adr Firma", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrBranche = new BausteinKuerzelTyp(110, "AdrBranche", "Adr Branche", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrStrasse = new BausteinKuerzelTyp(111, "AdrStrasse", "Adr Strasse", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrStrassePostfach = new BausteinKuerzelTyp(112, "AdrStrassePostfach", "Adr Strasse Postfach", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrPLZ = new BausteinKuerzelTyp(113, "AdrPLZ", "Adr PLZ", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrOrt = new BausteinKuerzelTyp(114, "AdrOrt", "Adr Ort", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrPLZOrt = new BausteinKuerzelTyp(115, "AdrPLZOrt", "Adr PLZOrt", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrLand = new BausteinKuerzelTyp(116, "AdrLand", "Adr Land", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrTelefon = new BausteinKuerzelTyp(117, "AdrTelefon", "Adr Telefon", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrFax = new BausteinKuerzelTyp(118, "AdrFax", "Adr Fax", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrBriefanrede = new BausteinKuerzelTyp(119, "AdrBriefanrede", "Adr Briefanrede", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrAdresscode = new BausteinKuerzelTyp(120, "AdrAdresscode", "Adr Adresscode", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrKundennummer = new BausteinKuerzelTyp(121, "AdrKundennummer", "Adr Kundennummer", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrBankverbindung = new BausteinKuerzelTyp(122, "AdrBankverbindung", "Adr Bankverbindung", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrZusatzdaten = new BausteinKuerzelTyp(123, "AdrZusatzdaten", "Adr Zusatzdaten", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrZIS = new BausteinKuerzelTyp(124, "AdrZIS", "Adr ZIS", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp WJBeginn = new BausteinKuerzelTyp(125, "WJBeginn", "WJBeginn", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp WJEnde = new BausteinKuerzelTyp(126, "WJEnde", "WJEnde", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp Stichtag = new BausteinKuerzelTyp(127, "Stichtag", "Stichtag", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp Today = new BausteinKuerzelTyp(128, "Today", "Today", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp WJMonth = new BausteinKuerzelTyp(129, "WJMonth", "WJMonth", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp StichtagMonth = new BausteinKuerzelTyp(130, "StichtagMonth", "Stichtag Month", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp WJBeginnFibu = new BausteinKuerzelTyp(131, "WJBeginnFibu", "WJBeginn Fibu", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp WJEndeFibu = new BausteinKuerzelTyp(132, "WJEndeFibu", "WJEnde Fibu", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp StichtagFibu = new BausteinKuerzelTyp(133, "StichtagFibu", "Stichtag Fibu", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp WJMonthFibu = new BausteinKuerzelTyp(134, "WJMonthFibu", "WJMonth Fibu", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp StichtagMonthFibu = new BausteinKuerzelTyp(135, "StichtagMonthFibu", "Stichtag Month Fibu", BausteinProgrammKategorien.GruppeZeitraeume);
        public static readonly BausteinKuerzelTyp Positionzeitraum = new BausteinKuerzelTyp(136, "Positionzeitraum", "Positionzeitraum", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp Stop = new BausteinKuerzelTyp(137, "Stop", "Stop", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp Kontonummern = new BausteinKuerzelTyp(138, "Kontonummern", "Kontonummern", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp Kontobezeichnungen = new BausteinKuerzelTyp(139, "Kontobezeichnungen", "Kontobezeichnungen", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp Kontosalden = new BausteinKuerzelTyp(140, "Kontosalden", "Kontosalden", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp Nummerierung = new BausteinKuerzelTyp(141, "Nummerierung", "Nummerierung", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp Bezeichnung = new BausteinKuerzelTyp(142, "Bezeichnung", "Bezeichnung", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp SummeSaldo = new BausteinKuerzelTyp(143, "SummeSaldo", "Summe Saldo", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp BerMandSumSaldo = new BausteinKuerzelTyp(144, "BerMandSumSaldo", "Ber Mand Sum Saldo", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp Unterpositionsnummer = new BausteinKuerzelTyp(145, "Unterpositionsnummer", "Unterpositionsnummer", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp Unterpositionsbezeichnungen = new BausteinKuerzelTyp(146, "Unterpositionsbezeichnungen", "Unterpositionsbezeichnungen", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp Unterpositionssalden = new BausteinKuerzelTyp(147, "Unterpositionssalden", "Unterpositionssalden", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp BerKtoTabelle = new BausteinKuerzelTyp(148, "BerKtoTabelle", "Ber Kto Tabelle", BausteinProgrammKategorien.Bericht, true);
        public static readonly BausteinKuerzelTyp BerVeraendAnlag = new BausteinKuerzelTyp(149, "BerVeraendAnlag", "Ber Veraend Anlag", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp BerDavonPosition = new BausteinKuerzelTyp(150, "BerDavonPosition", "Ber Davon Position", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp BerBilanzauswertung = new BausteinKuerzelTyp(151, "BerBilanzauswertung", "Ber Bilanzauswertung", BausteinProgrammKategorien.Bericht2015, true);
        public static readonly BausteinKuerzelTyp BerImportDocument = new BausteinKuerzelTyp(152, "BerImportDocument", "Ber Import Document", BausteinProgrammKategorien.Bericht2015);
        public static readonly BausteinKuerzelTyp BwaKtoNr = new BausteinKuerzelTyp(153, "BwaKtoNr", "Bwa Kto Nr", BausteinProgrammKategorien.GruppeBWA);
        public static readonly BausteinKuerzelTyp BwaKtoBez = new BausteinKuerzelTyp(154, "BwaKtoBez", "Bwa Kto Bez", BausteinProgrammKategorien.GruppeBWA);
        public static readonly BausteinKuerzelTyp BwaKtoSaldo = new BausteinKuerzelTyp(155, "BwaKtoSaldo", "Bwa Kto Saldo", BausteinProgrammKategorien.GruppeBWA);
        public static readonly BausteinKuerzelTyp BwaBez = new BausteinKuerzelTyp(156, "BwaBez", "Bwa Bez", BausteinProgrammKategorien.GruppeBWA);
        public static readonly BausteinKuerzelTyp BwaSaldo = new BausteinKuerzelTyp(157, "BwaSaldo", "Bwa Saldo", BausteinProgrammKategorien.GruppeBWA);
        public static readonly BausteinKuerzelTyp BwaSumSaldo = new BausteinKuerzelTyp(158, "BwaSumSaldo", "Bwa Sum Saldo", BausteinProgrammKategorien.GruppeBWA);
        public static readonly BausteinKuerzelTyp BwaMandSumSaldo = new BausteinKuerzelTyp(159, "BwaMandSumSaldo", "Bwa Mand Sum Saldo", BausteinProgrammKategorien.GruppeBWA);
        public static readonly BausteinKuerzelTyp OPOSMhngBelegNr = new BausteinKuerzelTyp(160, "OPOSMhngBelegNr", "OPOSMhng Beleg Nr", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngBuchText = new BausteinKuerzelTyp(161, "OPOSMhngBuchText", "OPOSMhng Buch Text", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngDatum = new BausteinKuerzelTyp(162, "OPOSMhngDatum", "OPOSMhng Datum", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngFaellig = new BausteinKuerzelTyp(163, "OPOSMhngFaellig", "OPOSMhng Faellig", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngBetrag = new BausteinKuerzelTyp(164, "OPOSMhngBetrag", "OPOSMhng Betrag", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngRest = new BausteinKuerzelTyp(165, "OPOSMhngRest", "OPOSMhng Rest", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngMZ = new BausteinKuerzelTyp(166, "OPOSMhngMZ", "OPOSMhng MZ", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngTabelle = new BausteinKuerzelTyp(167, "OPOSMhngTabelle", "OPOSMhng Tabelle", BausteinProgrammKategorien.Mahnung, true);
        public static readonly BausteinKuerzelTyp OPOSMhngSumBetrag = new BausteinKuerzelTyp(168, "OPOSMhngSumBetrag", "OPOSMhng Sum Betrag", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngZinsen = new BausteinKuerzelTyp(169, "OPOSMhngZinsen", "OPOSMhng Zinsen", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngSumZinsen = new BausteinKuerzelTyp(170, "OPOSMhngSumZinsen", "OPOSMhng Sum Zinsen", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngSumGebuehr = new BausteinKuerzelTyp(171, "OPOSMhngSumGebuehr", "OPOSMhng Sum Gebuehr", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSMhngGesZhlgBetrag = new BausteinKuerzelTyp(172, "OPOSMhngGesZhlgBetrag", "OPOSMhng Ges Zhlg Betrag", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSAltersreport = new BausteinKuerzelTyp(173, "OPOSAltersreport", "OPOSAltersreport", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp OPOSTabelle = new BausteinKuerzelTyp(174, "OPOSTabelle", "OPOSTabelle", BausteinProgrammKategorien.Mahnung, true);
        public static readonly BausteinKuerzelTyp OPOSSumme = new BausteinKuerzelTyp(175, "OPOSSumme", "OPOSSumme", BausteinProgrammKategorien.Mahnung);
        public static readonly BausteinKuerzelTyp Steuerwerte = new BausteinKuerzelTyp(176, "Steuerwerte", "Steuerwerte", BausteinProgrammKategorien.Steuern2);
        public static readonly BausteinKuerzelTyp BeschVJ = new BausteinKuerzelTyp(177, "BeschVJ", "Besch VJ", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp AfaNet = new BausteinKuerzelTyp(178, "AfaNet", "Afa Net", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetWgTabelle = new BausteinKuerzelTyp(179, "AfaNetWgTabelle", "Afa Net Wg Tabelle", BausteinProgrammKategorien.GruppeSteuern2, true);
        public static readonly BausteinKuerzelTyp AfaNetKtoTabelle = new BausteinKuerzelTyp(180, "AfaNetKtoTabelle", "Afa Net Kto Tabelle", BausteinProgrammKategorien.GruppeSteuern2, true);
        public static readonly BausteinKuerzelTyp AfaNetSum = new BausteinKuerzelTyp(181, "AfaNetSum", "Afa Net Sum", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetIabGesamt = new BausteinKuerzelTyp(182, "AfaNetIabGesamt", "Afa Net Iab Gesamt", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetAnlagenspiegel = new BausteinKuerzelTyp(183, "AfaNetAnlagenspiegel", "Afa Net Anlagenspiegel", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetBilanzierungstyp = new BausteinKuerzelTyp(184, "AfaNetBilanzierungstyp", "Afa Net Bilanzierungstyp", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetIabGesamtAufstockung = new BausteinKuerzelTyp(185, "AfaNetIabGesamtAufstockung", "Afa Net Iab Gesamt Aufstockung", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetIabGeplanteInvestitionen = new BausteinKuerzelTyp(186, "AfaNetIabGeplanteInvestitionen", "Afa Net Iab Geplante Investitionen", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetIabAuswertungstyp = new BausteinKuerzelTyp(187, "AfaNetIabAuswertungstyp", "Afa Net Iab Auswertungstyp", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetIabAuswertungsZeitraum = new BausteinKuerzelTyp(188, "AfaNetIabAuswertungsZeitraum", "Afa Net Iab Auswertungs Zeitraum", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp AfaNetWirtschaftsgutIabs = new BausteinKuerzelTyp(189, "AfaNetWirtschaftsgutIabs", "Afa Net Wirtschaftsgut Iabs", BausteinProgrammKategorien.GruppeSteuern2);
        public static readonly BausteinKuerzelTyp ArtikelListe = new BausteinKuerzelTyp(190, "ArtikelListe", "Artikel Liste", BausteinProgrammKategorien.Artikel);
        public static readonly BausteinKuerzelTyp Auswertung = new BausteinKuerzelTyp(191, "Auswertung", "Auswertung", BausteinProgrammKategorien.Bericht | BausteinProgrammKategorien.BeratungsManager, true);
        public static readonly BausteinKuerzelTyp AuswSchuldzinsen = new BausteinKuerzelTyp(192, "AuswSchuldzinsen", "Ausw Schuldzinsen", BausteinProgrammKategorien.Bericht | BausteinProgrammKategorien.BeratungsManager, true);
        public static readonly BausteinKuerzelTyp AuswLatenteSteuern = new BausteinKuerzelTyp(193, "AuswLatenteSteuern", "Ausw Latente Steuern", BausteinProgrammKategorien.Bericht | BausteinProgrammKategorien.BeratungsManager, true);
        public static readonly BausteinKuerzelTyp SonstTacho = new BausteinKuerzelTyp(194, "SonstTacho", "Sonst Tacho", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp SonstLogo = new BausteinKuerzelTyp(195, "SonstLogo", "Sonst Logo", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp SonstVerknuepfung = new BausteinKuerzelTyp(196, "SonstVerknuepfung", "Sonst Verknuepfung", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp SonstDiagramm = new BausteinKuerzelTyp(197, "SonstDiagramm", "Sonst Diagramm", BausteinProgrammKategorien.Standard, true);
        public static readonly BausteinKuerzelTyp SonstKostenstelle = new BausteinKuerzelTyp(198, "SonstKostenstelle", "Sonst Kostenstelle", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp SonstTextbausteine = new BausteinKuerzelTyp(199, "SonstTextbausteine", "Sonst Textbausteine", BausteinProgrammKategorien.Standard, true);
        public static readonly BausteinKuerzelTyp SonstUeberschrift = new BausteinKuerzelTyp(200, "SonstUeberschrift", "Sonst Ueberschrift", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp SonstBmTabelle = new BausteinKuerzelTyp(201, "SonstBmTabelle", "Sonst Bm Tabelle", BausteinProgrammKategorien.BeratungsManager, true);
        public static readonly BausteinKuerzelTyp BeschFeststellung = new BausteinKuerzelTyp(202, "BeschFeststellung", "Besch Feststellung", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp PageNo = new BausteinKuerzelTyp(203, "PageNo", "Page No", BausteinProgrammKategorien.Standard);
        public static readonly BausteinKuerzelTyp PageCount = new BausteinKuerzelTyp(204, "PageCount", "Page Count", BausteinProgrammKategorien.Standard);
        // guess: 205-218 appended for the second to fourth titles, second salutations, second
        // warranty and second voucher number that BausteinKuerzelCollection adds
        public static readonly BausteinKuerzelTyp MandantTitel2 = new BausteinKuerzelTyp(205, "MandantTitel2", "Mandant Titel 2", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantTitel3 = new BausteinKuerzelTyp(206, "MandantTitel3", "Mandant Titel 3", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantTitel4 = new BausteinKuerzelTyp(207, "MandantTitel4", "Mandant Titel 4", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MandantBriefanrede2 = new BausteinKuerzelTyp(208, "MandantBriefanrede2", "Mandant Briefanrede 2", BausteinProgrammKategorien.GruppeMandant);
        public static readonly BausteinKuerzelTyp MdBerGewaehrleistung2 = new BausteinKuerzelTyp(209, "MdBerGewaehrleistung2", "Md Ber Gewaehrleistung 2", BausteinProgrammKategorien.Bericht);
        public static readonly BausteinKuerzelTyp GesellTitel2 = new BausteinKuerzelTyp(210, "GesellTitel2", "Gesell Titel 2", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellTitel3 = new BausteinKuerzelTyp(211, "GesellTitel3", "Gesell Titel 3", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellTitel4 = new BausteinKuerzelTyp(212, "GesellTitel4", "Gesell Titel 4", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp GesellBriefanrede2 = new BausteinKuerzelTyp(213, "GesellBriefanrede2", "Gesell Briefanrede 2", BausteinProgrammKategorien.GruppeGesellschafter);
        public static readonly BausteinKuerzelTyp AdrTitel2 = new BausteinKuerzelTyp(214, "AdrTitel2", "Adr Titel 2", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrTitel3 = new BausteinKuerzelTyp(215, "AdrTitel3", "Adr Titel 3", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrTitel4 = new BausteinKuerzelTyp(216, "AdrTitel4", "Adr Titel 4", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp AdrBriefanrede2 = new BausteinKuerzelTyp(217, "AdrBriefanrede2", "Adr Briefanrede 2", BausteinProgrammKategorien.GruppeAdresse);
        public static readonly BausteinKuerzelTyp OPOSMhngBelegNr2 = new BausteinKuerzelTyp(218, "OPOSMhngBelegNr2", "OPOSMhng Beleg Nr 2", BausteinProgrammKategorien.Mahnung);
    }
}
