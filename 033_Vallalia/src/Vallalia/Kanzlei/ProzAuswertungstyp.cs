/*
 * Defines a fixed set of named types, each a static instance with a display name, a group, a
 * period kind and one bit of a 128-bit mask stored as a pair of longs. The private constructor
 * turns a bit number into that mask. The static helpers HasAuswertungstyp, AddAuswertungstyp and
 * RemoveAuswertungstyp test, set and clear a type's bit in a caller's combined mask, so any
 * selection of types fits into two long values. The static constructor collects the instances into
 * one list, sorted by group and then by name, which Auswertungstypen exposes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    public class ProzAuswertungstyp
    {
        /// <summary>
        /// Period kind attached to each type; Est carries a Description attribute, and the enum is
        /// bound to DescriptiveEnumConverter for type conversion.
        /// </summary>
        [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
        public enum ProzZeitraum
        {
            Bilanz,
            Fibu,
            [Description("ESt")]
            Est,
        }

        /// <summary>
        /// Mask of this instance: exactly one bit set across both halves, or none for bit number 0.
        /// Item1 covers bit numbers 1 to 63 and Item2 covers 64 to 125.
        /// </summary>
        private readonly (long, long) wert;
        private readonly string name;
        private readonly string gruppe;
        private readonly ProzZeitraum zeitraum;
        /// <summary>
        /// Filled once in the static constructor; None is not part of it.
        /// </summary>
        private static readonly List<ProzAuswertungstyp> auswertungstypen;

        /// <summary>
        /// The bit number is what identifies a type inside a stored mask, so a new type needs a
        /// number no other field here uses; two types sharing a number could not be told apart by
        /// HasAuswertungstyp.
        /// </summary>
        private ProzAuswertungstyp(int bit, string name, string gruppe, ProzZeitraum zeitraum)
        {
            // 125 is the limit because bit number 125 maps to a shift of 61 in Item2. Zero and
            // negative numbers are not rejected; they fall into the (0, 0) branch below.
            if (bit > 125)
            {
                throw new ArgumentException("Momentan sind maximal 125 Auswertungstypen möglich!", nameof(bit));
            }

            // Shift binds looser than subtraction, so 1L << bit - 1 means 1L << (bit - 1).
            // Examples: bit 1 gives (1, 0), bit 63 gives (1L << 62, 0), bit 64 gives (0, 1) and
            // bit 70 gives (0, 64). The top bit of Item1, the sign bit, is therefore never set.
            wert = bit <= 63 ? (bit > 0 ? (1L << bit - 1, 0) : (0, 0)) : (0L, 1L << bit - 64);

            this.name = name;
            this.gruppe = gruppe;
            this.zeitraum = zeitraum;
        }

        /// <summary>
        /// Returns a copy of the pair, since a tuple is a value type.
        /// </summary>
        public (long, long) Wert => wert;
        public string Name => name;
        public string Gruppe => gruppe;
        public ProzZeitraum Zeitraum => zeitraum;
        /// <summary>
        /// Empty mask: HasAuswertungstyp is true for it against any mask because there is no bit to
        /// check, and adding or removing it leaves a mask unchanged.
        /// </summary>
        public static readonly ProzAuswertungstyp None = new ProzAuswertungstyp(0, "Unbekannt", string.Empty, ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp KoerperschaftsteuerElster = new ProzAuswertungstyp(50, "Elster Protokolle", "Gewerbesteuer / Körperschaftsteuer", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp KoerperschaftsteuerSonstige = new ProzAuswertungstyp(51, "Sonstige Steuerdokumente", "Gewerbesteuer / Körperschaftsteuer", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp KoerperschaftsteuerFormulare = new ProzAuswertungstyp(52, "Formulare und Berechnungen", "Gewerbesteuer / Körperschaftsteuer", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp KapitalertragsteuerElster = new ProzAuswertungstyp(54, "Elster Protokolle", "Kapitalertragsteuer", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp KapitalertragsteuerFormulare = new ProzAuswertungstyp(55, "Formulare und Berechnungen", "Kapitalertragsteuer", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp FeststellungserklaerungElster = new ProzAuswertungstyp(56, "Elster Protokolle", "Feststellungserklärung", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp FeststellungserklaerungFormulare = new ProzAuswertungstyp(57, "Formulare und Berechnungen", "Feststellungserklärung", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp LohnsteuerElster = new ProzAuswertungstyp(58, "Elster Protokolle", "Lohnsteuerermäßigung", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp LohnsteuerFormulare = new ProzAuswertungstyp(59, "Formulare und Berechnungen", "Lohnsteuerermäßigung", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp UmsatzsteuerElster = new ProzAuswertungstyp(60, "Elster Protokolle", "Umsatzsteuer Jahreserklärung", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp UmsatzSteuerFormulare = new ProzAuswertungstyp(61, "Formulare und Berechnungen", "Umsatzsteuer Jahreserklärung", ProzZeitraum.Bilanz);
        /// <summary>
        /// EurElster takes the highest bit used in Item1 (shift 62) and EurFormulare the lowest bit
        /// of Item2, so a mask holding both needs both longs.
        /// </summary>
        public static readonly ProzAuswertungstyp EurElster = new ProzAuswertungstyp(63, "Elster Protokolle", "EÜR", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp EurFormulare = new ProzAuswertungstyp(64, "Formulare und Berechnungen", "EÜR", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Einspruch = new ProzAuswertungstyp(66, "Sendeprotokolle", "Einspruch", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp WgListe = new ProzAuswertungstyp(1, "Liste der Wirtschaftsgüter", "AfA", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Foerderung = new ProzAuswertungstyp(2, "Wirtschaftsgüter mit Förderung", "AfA", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Abschreibungslisten = new ProzAuswertungstyp(3, "Abschreibungslisten", "AfA", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp EntwicklungAnlag = new ProzAuswertungstyp(4, "Entwicklung des Anlagevermögens", "AfA", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Investitionsabzugsbetrag = new ProzAuswertungstyp(5, "Investitionsabzugsbetrag", "AfA", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp SteuerlichesVerzeichnis = new ProzAuswertungstyp(6, "Steuerliches Verzeichnis", "AfA", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Anlagengitter = new ProzAuswertungstyp(7, "Anlagengitter", "AfA", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Wirtschaftsgutdokument = new ProzAuswertungstyp(32, "Wirtschaftsgutdokument", "AfA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp BilanzSaldenliste = new ProzAuswertungstyp(8, "Bilanz Saldenliste", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Umbuchungsliste = new ProzAuswertungstyp(9, "Umbuchungsliste", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Hauptabschlussuebersicht = new ProzAuswertungstyp(10, "Hauptabschlussübersicht", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Gliederung = new ProzAuswertungstyp(11, "Bilanz / GuV", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Anlagespiegel = new ProzAuswertungstyp(12, "Anlagespiegel", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp SteuerlicheGewinnermittlung = new ProzAuswertungstyp(13, "Steuerliche Gewinnermittlung", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Ueberleitungsbilanz = new ProzAuswertungstyp(14, "Überleitungsbilanz", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Ueberleitungsrechnung = new ProzAuswertungstyp(15, "Überleitungsrechnung", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Ergebnisverwendung = new ProzAuswertungstyp(16, "Ergebnisverwendung", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp EBilanz = new ProzAuswertungstyp(22, "E-Bilanz Wertenachweis/Versandprotokoll", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Bundesanzeiger = new ProzAuswertungstyp(24, "Bundesanzeiger", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Bericht = new ProzAuswertungstyp(25, "Bericht", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp LatenteSteuern = new ProzAuswertungstyp(26, "Latente Steuern", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Schuldzinsen = new ProzAuswertungstyp(27, "Schuldzinsen", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp ReportsAbschluss = new ProzAuswertungstyp(48, "Reports", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp BuchungsdokumentAbschluss = new ProzAuswertungstyp(29, "Buchungsdokument", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Gegenstandswerte = new ProzAuswertungstyp(31, "Gegenstandswerte", "Abschluss", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp Kapitalkontenentwicklung = new ProzAuswertungstyp(17, "Kapitalkontenentwicklung", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp DigitalerFinanzbericht = new ProzAuswertungstyp(33, "Digitaler Finanzbericht", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp InfobriefAbschluss = new ProzAuswertungstyp(47, "Infobrief", "Abschluss", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp FibuSaldenliste = new ProzAuswertungstyp(18, "Fibu Saldenliste", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp Erfassungsliste = new ProzAuswertungstyp(19, "Erfassungsliste", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp BWA = new ProzAuswertungstyp(20, "BWA", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp Oposliste = new ProzAuswertungstyp(21, "Oposliste", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp Dauerbuchungen = new ProzAuswertungstyp(34, "Dauerbuchungen", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp Rechnungsabgrenzungen = new ProzAuswertungstyp(35, "Rechnungsabgrenzungen", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        /// <summary>
        /// Infobrief and InfobriefAbschluss share a display name but differ in group and bit, as do
        /// Reports/ReportsAbschluss and Buchungsdokument/BuchungsdokumentAbschluss, so a name alone
        /// does not identify a type.
        /// </summary>
        public static readonly ProzAuswertungstyp Infobrief = new ProzAuswertungstyp(23, "Infobrief", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp Reports = new ProzAuswertungstyp(28, "Reports", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp Buchungsdokument = new ProzAuswertungstyp(30, "Buchungsdokument", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp OposExport = new ProzAuswertungstyp(53, "Oposexport", "Finanzbuchhaltung", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp Kostenstellen = new ProzAuswertungstyp(62, "Kostenstellen", "Kostenstellen", ProzZeitraum.Fibu);
        /// <summary>
        /// These three are the only types with the Est period.
        /// </summary>
        public static readonly ProzAuswertungstyp EstElsterProtokoll = new ProzAuswertungstyp(36, "Elster Protokolle", "Einkommensteuer", ProzZeitraum.Est);
        public static readonly ProzAuswertungstyp EstFormulareBerechnungen = new ProzAuswertungstyp(37, "Formulare und Berechnungen", "Einkommensteuer", ProzZeitraum.Est);
        public static readonly ProzAuswertungstyp EstSonstige = new ProzAuswertungstyp(38, "Sonstige Steuerdokumente", "Einkommensteuer", ProzZeitraum.Est);
        public static readonly ProzAuswertungstyp UStVAUebertragungsprotokoll = new ProzAuswertungstyp(39, "UStVA Übertragungsprotokoll", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp UStVAFormular = new ProzAuswertungstyp(40, "UStVA Formular", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp UStVASummenUebersicht = new ProzAuswertungstyp(41, "UStVA Summenübersicht", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp UStVAVerprobung = new ProzAuswertungstyp(68, "UStVA Verprobung", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp SVZUebertragungsprotokoll = new ProzAuswertungstyp(42, "SVZ Übertragungsprotokoll", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp SVZFormular = new ProzAuswertungstyp(43, "SVZ Formular", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp ZMUebertragungsprotokoll = new ProzAuswertungstyp(44, "ZM Übertragungsprotokoll", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp ZMFormular = new ProzAuswertungstyp(45, "ZM Formular", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp ZMUebersicht = new ProzAuswertungstyp(46, "ZM Übersicht", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp OssMeldung = new ProzAuswertungstyp(65, "OSS Meldung", "UStVA", ProzZeitraum.Fibu);
        public static readonly ProzAuswertungstyp SteuerKontenAbfrage = new ProzAuswertungstyp(49, "Steuer-Konten-Abfrage", "Steuerkonto", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp LohnUndGehalt = new ProzAuswertungstyp(67, "Lohn & Gehalt", "Postbuchdokumente", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Steuerbescheid = new ProzAuswertungstyp(69, "Steuerbescheid", "Postbuchdokumente", ProzZeitraum.Bilanz);
        public static readonly ProzAuswertungstyp Kanzleidokument = new ProzAuswertungstyp(70, "Kanzleidokument", "Postbuchdokumente", ProzZeitraum.Bilanz);

        /// <summary>
        /// Returns the list built and sorted in the static constructor, without None.
        /// </summary>
        public static IEnumerable<ProzAuswertungstyp> Auswertungstypen { get { return auswertungstypen; } }

        /// <summary>
        /// True when every bit of typ's mask is also set in wert, checked on each half. Example:
        /// wert (6, 0) holds Foerderung (2, 0) and Abschreibungslisten (4, 0) but not WgListe (1,
        /// 0), since 6 &amp; 1 is 0.
        /// </summary>
        public static bool HasAuswertungstyp((long, long) wert, ProzAuswertungstyp typ)
        {
            return (wert.Item1 & typ.wert.Item1) == typ.wert.Item1 && (wert.Item2 & typ.wert.Item2) == typ.wert.Item2;
        }
        /// <summary>
        /// Sets typ's bit with OR on each half; adding a type that is already present returns the
        /// same mask. Example: (0, 0) plus EurFormulare gives (0, 1).
        /// </summary>
        public static (long, long) AddAuswertungstyp((long, long) wert, ProzAuswertungstyp typ)
        {
            return (wert.Item1 | typ.Wert.Item1, wert.Item2 | typ.Wert.Item2);
        }

        /// <summary>
        /// Clears typ's bit with AND NOT on each half; the bits of other types are kept, and
        /// removing a type that is absent changes nothing.
        /// </summary>
        public static (long, long) RemoveAuswertungstyp((long, long) wert, ProzAuswertungstyp typ)
        {
            return (wert.Item1 & ~typ.Wert.Item1, wert.Item2 & ~typ.Wert.Item2);
        }

        /// <summary>
        /// Runs after all static field initializers, which C# executes in textual order before the
        /// static constructor body, so every instance named in the list already exists when it is
        /// built.
        /// </summary>
        static ProzAuswertungstyp()
        {
            // A new static instance appears in Auswertungstypen only if it is added here; the
            // order of this list does not matter because it is sorted right after.
            auswertungstypen = new List<ProzAuswertungstyp>
            {
                WgListe,
                Foerderung,
                Abschreibungslisten,
                EntwicklungAnlag,
                Investitionsabzugsbetrag,
                SteuerlichesVerzeichnis,
                Anlagengitter,
                BilanzSaldenliste,
                Umbuchungsliste,
                Hauptabschlussuebersicht,
                Gliederung,
                Anlagespiegel,
                SteuerlicheGewinnermittlung,
                Ueberleitungsbilanz,
                Ueberleitungsrechnung,
                Ergebnisverwendung,
                Kapitalkontenentwicklung,
                FibuSaldenliste,
                Erfassungsliste,
                BWA,
                Oposliste,
                EBilanz,
                Infobrief,
                Bundesanzeiger,
                Bericht,
                LatenteSteuern,
                Schuldzinsen,
                Reports,
                BuchungsdokumentAbschluss,
                Buchungsdokument,
                Gegenstandswerte,
                Wirtschaftsgutdokument,
                DigitalerFinanzbericht,
                Dauerbuchungen,
                Rechnungsabgrenzungen,
                EstElsterProtokoll,
                EstFormulareBerechnungen,
                EstSonstige,
                Einspruch,
                UStVAUebertragungsprotokoll,
                UStVAFormular,
                UStVASummenUebersicht,
                UStVAVerprobung,
                SVZUebertragungsprotokoll,
                SVZFormular,
                ZMUebertragungsprotokoll,
                ZMFormular,
                ZMUebersicht,
                InfobriefAbschluss,
                ReportsAbschluss,
                SteuerKontenAbfrage,
                KoerperschaftsteuerElster,
                KoerperschaftsteuerSonstige,
                KoerperschaftsteuerFormulare,
                OposExport,
                KapitalertragsteuerElster,
                LohnUndGehalt,
                Steuerbescheid,
                Kanzleidokument,
                KapitalertragsteuerFormulare,
                FeststellungserklaerungElster,
                FeststellungserklaerungFormulare,
                LohnsteuerElster,
                LohnsteuerFormulare,
                UmsatzsteuerElster,
                UmsatzSteuerFormulare,
                Kostenstellen,
                EurElster,
                EurFormulare,
                OssMeldung
            };

            // Sorted by Gruppe, then by Name, with string.CompareTo, which compares by the current
            // culture. For example, the "Abschluss" group comes before "AfA" because b sorts
            // before f, and within a group "Elster Protokolle" precedes "Formulare und
            // Berechnungen".
            auswertungstypen.Sort((a1, a2) => a1.Gruppe != a2.Gruppe ? a1.Gruppe.CompareTo(a2.Gruppe) : a1.Name.CompareTo(a2.Name));
        }
    }
}
