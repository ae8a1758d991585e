/*
 * Defines an immutable license key made of a display name, a program number and a sub-program
 * number, and a fixed catalog of such keys exposed as static members. Outside code cannot build
 * keys: both public constructors are obsolete with the error flag set, so calling them fails to
 * compile, and they only forward to the protected constructor, which subclasses can use. The
 * catalog mixes static properties, which build a new instance on every read, with static readonly
 * fields created once. Equality is not overridden, so two keys with equal numbers are equal only
 * if they are the same object.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Common
{
    /// <summary>
    /// Beschreibt einen Lizenzschlüssel gemäß Programm, Unterprogramm und Bezeichnung.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Name} {Programm}/{Unterprogramm}")]
    public class VallaliaLizenzKey
    {
        /// <summary>
        /// Program number, set once in the protected constructor and never changed afterwards. This
        /// keeps a key fixed after creation, which matters for the static readonly fields because
        /// one instance of each is shared by every reader. In this catalog the values run from 1100
        /// (FibuBasis, Mahnung, FibuAuswertungen) up to 70002 (Bmel). They are not unique: 5400,
        /// 2307, 2110, 13000 and 14000 each appear on many entries that differ only in the
        /// sub-program number.
        /// </summary>
        private readonly int programm;
        /// <summary>
        /// Sub-program number. The constructor does no range check. Many entries store 0, and the
        /// class gives 0 no special handling. Others number entries under a shared program, as
        /// Honorarrechnung 5100/5101 and Pauschalrechnung 5100/5102 do. Values are not tied to the
        /// program number: BerichtNeu stores 2306 in both fields, and VallaliaSearch uses 1 under
        /// program 2304.
        /// </summary>
        private readonly int unterprogramm;
        /// <summary>
        /// Display name stored as passed in. It can differ from the member identifier: INFOpro is
        /// stored as "VORGANG", Zeiterfassung as "Anwesenheitszeitverwaltung" and CockpitPro as
        /// "vallalia.mandant", so a search for one does not find the other. It is null for a key
        /// built by the obsolete two-argument constructor. The same name can appear on keys with
        /// different numbers, as with BeratungsmanagerOld (1800/0) and Beratungsmanager (1801/0).
        /// </summary>
        private readonly String name;

        /// <summary>
        /// Erstellt ein lizenzschlüsselobjekt. Statt dessen die fertig zur Verfuegung gestellten Lizenzschlüssel verwenden.
        /// </summary>
        /// <param name="programmNr">Programmschlüssel</param>
        /// <param name="unterprogrammNr">Unterprogrammschlüssel</param>
        [Obsolete("Die Lizenzschlüssel als statische Felder samt Bezeichnung aufgenommen werden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VallaliaLizenzKey(Int32 programmNr, Int32 unterprogrammNr)
            : this(programmNr, unterprogrammNr, null)
        {
        }

        /// <summary>
        /// Erstellt ein Lizenzschlüsselobjekt. Statt dessen die fertig zur Verfuegung gestellten Lizenzschlüssel verwenden.
        /// </summary>
        /// <param name="programmNr">Programmschlüssel</param>
        /// <param name="unterprogrammNr">Unterprogrammschlüssel</param>
        /// <param name="name">Bezeichnung</param>
        [Obsolete("Die Lizenzschlüssel müssen als statische Felder aufgenommen werden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VallaliaLizenzKey(Int32 programmNr, Int32 unterprogrammNr, String name)
            : this(name, programmNr, unterprogrammNr)
        {
        }
    
        /// <summary>
        /// Erstellt ein Lizenzschlüsselobjekt
        /// </summary>
        /// <param name="name">Bezeichnung</param>
        /// <param name="programmNr">Programmschlüssel</param>
        /// <param name="unterprogrammNr">Unterprogrammschlüssel</param>
        protected VallaliaLizenzKey(String name, Int32 programmNr, Int32 unterprogrammNr)
        {
            // The constructor only stores its arguments and validates nothing, so null or empty
            // names and any integers are accepted. Putting the name first keeps its signature
            // distinct from the public (int, int, string) overload. With the same parameter order
            // the two constructors would collide, and the obsolete overload could not forward
            // here. The public constructors are also hidden from IntelliSense by
            // EditorBrowsable(Never), so this is the only path left open, and only to subclasses.
            this.programm = programmNr;
            // Each static readonly field in the catalog runs this assignment once, when the type's
            // static initializers run. Each static property runs it again on every read, so those
            // keys are always freshly built objects.
            this.unterprogramm = unterprogrammNr;
            // The obsolete two-argument constructor passes null through the three-argument one to
            // this line, so the stored name may be null. Name and ToString pass that null on
            // without substituting a default.
            this.name = name;
        }

        /// <summary>
        /// Programmschlüssel
        /// </summary>
        public int Programm
        {
            // Returns the stored field without computation. Because the field is readonly and
            // assigned only in the constructor, repeated reads on one instance always give the
            // same number, even across threads.
            get
            {
                // This value and Unterprogramm together tell keys apart, since the class defines
                // no Equals, GetHashCode or == override. For example, Korrespondenz (5400/5408)
                // and Postbuch (5400/5415) share this program number and differ only in the
                // sub-program.
                return this.programm;
            }
        }

        /// <summary>
        /// Unterprogrammschlüssel
        /// </summary>
        public int Unterprogramm
        {
            // Plain read of the sub-program field. No default or mapping is applied, so 0 comes
            // back as 0 and ToString prints it the same way.
            get
            {
                // Two catalog keys can match in both numbers. ProzessManager and ProzessManagerII
                // are both 2306/0, so a check on Programm and Unterprogramm alone treats them as
                // the same key, and only Name ("ProzessManager" versus "ProzessManager II")
                // differs.
                return this.unterprogramm;
            }
        }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public String Name
        {
            // The stored reference comes back with no trimming and no case normalisation, so a key
            // from the obsolete constructor path yields null here. Names in the catalog mix
            // casing, as "vallalia.fibu" next to "vallalia.Kanzleikalkulation" shows, so exact
            // string matches must use the stored spelling.
            get
            {
                // Some names end with a trailing space, for example "vallalia.netarchiv ", and the
                // value is returned exactly as stored.
                return this.name;
            }
        }

        /// <summary>
        /// Gibt die Bezeichnung samt Programm- und Unterprogrammschlüssel zurück.
        /// </summary>
        /// <returns>Die Bezeichnung des Lizenzschlüssels mit Programm/Unterprogramm.</returns>
        public override string ToString()
        {
            // Formats "name (program/sub)" with the current culture. Int32 without a format
            // specifier prints no group separators, so Einkommensteuer1c gives "Einkommensteuer 1C
            // (4100/500)" and Koerperschaftsteuer gives "Körperschaftsteuer (15000/15001)". A null
            // name formats as an empty string, giving " (4100/0)" with a leading space. The
            // trailing space stored in Netarchiv's name produces two spaces before the
            // parenthesis. The DebuggerDisplay attribute shows the same data without parentheses.
            return String.Format("{0} ({1}/{2})", this.name, this.programm, this.unterprogramm);
        }
    
        /// <summary>
        /// Einkommensteuer
        /// </summary>
        public static VallaliaLizenzKey Einkommensteuer
        {
            // Unlike the static readonly fields further down, this property builds a new key on
            // each read. Comparing two reads of Einkommensteuer with == is therefore false,
            // because it compares references. Match keys by Programm and Unterprogramm instead.
            get
            {
                // Produces 4100/0. Einkommensteuer1c shares program 4100 and differs only in
                // sub-program 500, so a check on Programm alone matches both keys.
                return new VallaliaLizenzKey( "Einkommensteuer", 4100, 0);
            }
        }

        /// <summary>
        /// Einkommensteuer 1C
        /// </summary>
        public static VallaliaLizenzKey Einkommensteuer1c
        {
            // Returns a new object on every access. All of its fields are readonly, so a caller
            // can keep the returned key and use it again later without its values changing.
            get
            {
                // The stored name is "Einkommensteuer 1C", with a space and a capital C, while the
                // member identifier has neither. Code that derives one from the other cannot map
                // them directly.
                return new VallaliaLizenzKey("Einkommensteuer 1C", 4100, 500);
            }
        }

        /// <summary>
        /// Feststellung
        /// </summary>
        public static VallaliaLizenzKey Feststellung
        {
            // The class is marked Serializable, so these freshly built keys serialize like the
            // field-backed ones. A deserialized key is always a new object, so for fields as well
            // as properties only the two numbers, not references, show whether it matches a
            // catalog entry.
            get
            {
                // Produces 4200/0. No other catalog entry uses program 4200, so this program
                // number alone identifies the key.
                return new VallaliaLizenzKey("Feststellung", 4200, 0);
            }
        }

        /// <summary>
        /// Gewerbesteuer
        /// </summary>
        public static VallaliaLizenzKey Gewerbesteuer
        {
            // Gewerbesteuer is a property, while the similar Umsatzsteuer (2600/0) is a static
            // readonly field. At the call site both look like static members, but only the field
            // gives back the same object each time, so reference comparison or caching behaves
            // differently for the two.
            get
            {
                // Produces 2500/0. No other entry uses program 2500.
                return new VallaliaLizenzKey("Gewerbesteuer", 2500, 0);
            }
        }

        /// <summary>
        /// SolmeRexExt
        /// </summary>
        public static VallaliaLizenzKey Koerperschaftsteuer
        {
            // The key returned here is named "Körperschaftsteuer" with 15000/15001.
            // Kapitalertragsteuer, a readonly field further down, uses the same program 15000 with
            // sub-program 15002.
            get
            {
                // The name contains "ö" where the identifier spells "oe". Praesentation
                // ("Präsentation") and LStErmaessigung ("Lohnsteuerermäßigung") follow the same
                // pattern, so a lookup from identifier to name needs that umlaut mapping.
                return new VallaliaLizenzKey("Körperschaftsteuer", 15000, 15001);
            }
        }

        /// <summary>
        /// Steuerhochrechnung
        /// </summary>
        public static VallaliaLizenzKey Steuerhochrechnung
        {
            // Like the other properties, this creates a new key per read. Equal results come from
            // the numbers only, not from object identity.
            get
            {
                // Produces 4500/0. Nearby programs 4100, 4200, 4300, 4400 and 4103 to 4105 belong
                // to other keys, so a range test on Programm would take in several distinct
                // entries where an exact comparison would not.
                return new VallaliaLizenzKey("Steuerhochrechnung", 4500, 0);
            }
        }

        /// <summary>
        /// Anlagenbuchhaltung
        /// </summary>
        public static VallaliaLizenzKey Anlagenbuchhaltung
        {
            // A new key is built on every access, as with the other static properties.
            get
            {
                // Produces 3100/0. ANLAGpro is a separate field with 3101/0 and the name "ANLAG",
                // so the two keys differ in the program number, not the sub-program.
                return new VallaliaLizenzKey("Anlagenbuchhaltung", 3100, 0);
            }
        }

        /// <summary>
        /// Fristen und Bescheide
        /// </summary>
        public static VallaliaLizenzKey FristenUndBescheide
        {
            // Returns a fresh instance each time, in contrast to the field-backed keys of program
            // 5400 such as Kalender and Telefonie.
            get
            {
                // Produces 5400/5419. Kanzleimanagement holds 5400/0, and many fields use
                // sub-programs from 5401 to 5499 under the same program, so both numbers are
                // needed to pick out this key.
                return new VallaliaLizenzKey("Fristen und Bescheide", 5400, 5419);
            }
        }

        /// <summary>
        /// Korrespondenz
        /// </summary>
        public static VallaliaLizenzKey Korrespondenz
        {
            // The identifier is Korrespondenz, but the returned key's stored name is
            // "Korrespondenzmodul". Code that matches on Name has to use the stored form.
            get
            {
                // Produces 5400/5408. It sits between Telefonie (5400/5407) and Zeitkonto
                // (5400/5409) in the 5400 numbering.
                return new VallaliaLizenzKey("Korrespondenzmodul", 5400, 5408);
            }
        }

        /// <summary>
        /// Postbuch
        /// </summary>
        public static VallaliaLizenzKey Postbuch
        {
            // Postbuch is the last of the static properties. Every member after it is a static
            // readonly field, assigned once in declaration order during type initialization. Each
            // initializer only calls the protected constructor, so that order has no effect on the
            // resulting values.
            get
            {
                // Produces 5400/5415. The field Maileingang is named "Maileingang Postbuch" but
                // uses sub-program 5417, so a name search for "Postbuch" matches both keys while
                // the numbers keep them apart.
                return new VallaliaLizenzKey("Postbuch", 5400, 5415);
            }
        }

        /// <summary>
        /// Umsatzsteuer
        /// </summary>
        public static readonly VallaliaLizenzKey Umsatzsteuer = new VallaliaLizenzKey("Umsatzsteuer", 2600, 0);

        /// <summary>
        /// KAP
        /// </summary>
        public static readonly VallaliaLizenzKey Kapitalertragsteuer = new VallaliaLizenzKey("Kapitalertragsteuer", 15000, 15002);

        /// <summary>
        /// Vorgangsverwaltung
        /// </summary>
        public static readonly VallaliaLizenzKey Vorgangsverwaltung = new VallaliaLizenzKey("Vorgangsverwaltung", 5400, 5405);

        /// <summary>
        /// SteuerTerminBrief
        /// </summary>
        public static readonly VallaliaLizenzKey SteuerTerminBrief = new VallaliaLizenzKey("Steuerterminbrief", 5400, 5403);

        /// <summary>
        /// Telefonie
        /// </summary>
        public static readonly VallaliaLizenzKey Telefonie = new VallaliaLizenzKey("Telefonie", 5400, 5407);

        /// <summary>
        /// WebTime
        /// </summary>
        public static readonly VallaliaLizenzKey WebTime = new VallaliaLizenzKey("WebTime", 5400, 5418);

        /// <summary>
        /// LEA-Erfassung
        /// </summary>
        public static readonly VallaliaLizenzKey LEAErfassung = new VallaliaLizenzKey("LEA-Erfassung", 5200, 0);



        /// <summary>
        /// Auftragsmanager
        /// </summary>
        public static readonly VallaliaLizenzKey Auftragsmanager = new VallaliaLizenzKey("Auftragsmanager", 5700, 0);

        /// <summary>
        /// Archivsystem
        /// </summary>
        public static readonly VallaliaLizenzKey Archivsystem = new VallaliaLizenzKey("Archivsystem", 8300, 0);

        /// <summary>
        /// Checklisten
        /// </summary>
        public static readonly VallaliaLizenzKey Checklisten = new VallaliaLizenzKey("Checklisten", 5900, 0);

        /// <summary>
        /// CheckListenExport
        /// </summary>
        public static readonly VallaliaLizenzKey ChecklistenExport = new VallaliaLizenzKey("Export Archivchecklisten", 5900, 5901);

        /// <summary>
        /// Honorarrechnung
        /// </summary>
        public static readonly VallaliaLizenzKey Honorarrechnung = new VallaliaLizenzKey("Honorarrechnung", 5100, 5101);

        /// <summary>
        /// Pauschalrechnung
        /// </summary>
        public static readonly VallaliaLizenzKey Pauschalrechnung = new VallaliaLizenzKey("Pauschalrechnung", 5100, 5102);

        /// <summary>
        /// Jahresendabrechnung
        /// </summary>
        public static readonly VallaliaLizenzKey Endabrechnung = new VallaliaLizenzKey("Jahresendabrechnung", 5100, 5103);

        /// <summary>
        /// Rechnungsvorschlag
        /// </summary>
        public static readonly VallaliaLizenzKey Rechnungsvorschlag = new VallaliaLizenzKey("Rechnungsvorschlag", 5100, 5104);

        /// <summary>
        /// E-Rechnung
        /// </summary>
        public static readonly VallaliaLizenzKey VallaliaERechnung = new VallaliaLizenzKey("vallalia.e-rechnung", 5100, 5110);

        /// <summary>
        /// Lagerbuchhaltung
        /// </summary>
        public static readonly VallaliaLizenzKey Lagerbuchhaltung = new VallaliaLizenzKey("Lagerbuchhaltung", 14000, 1401);

        /// <summary>
        /// LagerPublish
        /// </summary>
        public static readonly VallaliaLizenzKey LagerPublish = new VallaliaLizenzKey("Lagerbuchhaltung - Publizieren Artikel", 14000, 1402);

        /// <summary>
        /// LagerMaps
        /// </summary>
        public static readonly VallaliaLizenzKey LagerMaps = new VallaliaLizenzKey("Lagerbuchhaltung - Lagepläne", 14000, 1403);

        /// <summary>
        /// LagerTechData
        /// </summary>
        public static readonly VallaliaLizenzKey LagerTechData = new VallaliaLizenzKey("Lagerbuchhaltung - Technische Daten", 14000, 1404);

        /// <summary>
        /// E-Mail
        /// </summary>
        public static readonly VallaliaLizenzKey EMailModul = new VallaliaLizenzKey("E-Mail", 5400, 5410);

        /// <summary>
        /// Erinnerungsmodul
        /// </summary>
        public static readonly VallaliaLizenzKey Erinnerungsmodul = new VallaliaLizenzKey("Erinnerungsmodul", 5400, 5411);

        /// <summary>
        /// INFOpro
        /// </summary>
        public static readonly VallaliaLizenzKey INFOpro = new VallaliaLizenzKey("VORGANG", 2308, 0);

        /// <summary>
        /// Maileingang in Postbuch.
        /// </summary>
        public static readonly VallaliaLizenzKey Maileingang = new VallaliaLizenzKey("Maileingang Postbuch", 5400, 5417);

        /// <summary>
        /// FibuFax
        /// </summary>
        public static readonly VallaliaLizenzKey FibuFax = new VallaliaLizenzKey("Fibufax", 5300, 101);

        /// <summary>
        /// WebCal
        /// </summary>
        public static readonly VallaliaLizenzKey Kalender = new VallaliaLizenzKey("Kalender", 5400, 5401);

        /// <summary>
        /// Beratungsmanager
        /// </summary>
        public static readonly VallaliaLizenzKey BeratungsmanagerOld = new VallaliaLizenzKey("Beratungsmanager", 1800, 0);

        /// <summary>
        /// Beratungsmanager
        /// </summary>
        public static readonly VallaliaLizenzKey Beratungsmanager = new VallaliaLizenzKey("Beratungsmanager", 1801, 0);

        /// <summary>
        /// Präsentation
        /// </summary>
        public static readonly VallaliaLizenzKey Praesentation = new VallaliaLizenzKey("Präsentation", 2305, 0);

        /// <summary>
        /// Rating
        /// </summary>
        public static readonly VallaliaLizenzKey Rating = new VallaliaLizenzKey("Rating", 2300, 0);

        /// <summary>
        /// L-Stermäßigung
        /// </summary>
        public static readonly VallaliaLizenzKey LStErmaessigung = new VallaliaLizenzKey("Lohnsteuerermäßigung", 4400, 0);

        /// <summary>
        /// Eigenheimzulage
        /// </summary>
        public static readonly VallaliaLizenzKey Eigenheimzulage = new VallaliaLizenzKey("Eigenheimzulage", 4300, 0);

        /// <summary>
        /// Wissensmanager
        /// </summary>
        public static readonly VallaliaLizenzKey WissensManager = new VallaliaLizenzKey("WissensManager", 1600, 0);

        /// <summary>
        /// Auswertungen
        /// </summary>
        public static readonly VallaliaLizenzKey FibuAuswertungen = new VallaliaLizenzKey("FibuAuswertungen", 1100, 1105);

        /// <summary>
        /// Hausverwaltung
        /// </summary>
        public static readonly VallaliaLizenzKey Hausverwaltung = new VallaliaLizenzKey("Hausverwaltung", 1700, 0);

        /// <summary>
        /// Portal
        /// </summary>
        public static readonly VallaliaLizenzKey Portal = new VallaliaLizenzKey("asp.plus/DTS", 17000, 0);

        /// <summary>
        /// Beleg
        /// </summary>
        public static readonly VallaliaLizenzKey Beleg = new VallaliaLizenzKey("vallalia.BELEG", 7000, 0);

        /// <summary>
        /// Bida
        /// </summary>
        public static readonly VallaliaLizenzKey Bida = new VallaliaLizenzKey("BIDA", 7100, 0);

        /// <summary>
        /// Layout
        /// </summary>
        public static readonly VallaliaLizenzKey Layout = new VallaliaLizenzKey("Layout", 2302, 0);

        /// <summary>
        /// Zeiterfassung
        /// </summary>
        public static readonly VallaliaLizenzKey Zeiterfassung = new VallaliaLizenzKey("Anwesenheitszeitverwaltung", 5800, 0);

        /// <summary>
        /// Zeitkonto
        /// </summary>
        public static readonly VallaliaLizenzKey Zeitkonto = new VallaliaLizenzKey("vallalia.zeitkonto", 5400, 5409);

        /// <summary>
        /// AllInOneBWA
        /// </summary>
        public static readonly VallaliaLizenzKey AllInOneBWA = new VallaliaLizenzKey("all in one BWA", 1820, 0);

        /// <summary>
        /// Backup
        /// </summary>
        public static readonly VallaliaLizenzKey Backup = new VallaliaLizenzKey("Backup", 8500, 0);

        /// <summary>
        /// Berichtswesen
        /// </summary>
        public static readonly VallaliaLizenzKey Berichtswesen = new VallaliaLizenzKey("Berichtswesen", 2200, 0);

        /// <summary>
        /// Bilanzbericht
        /// </summary>
        public static readonly VallaliaLizenzKey Bilanzbericht = new VallaliaLizenzKey("Bilanzbericht", 2201, 0);

        /// <summary>
        /// Cockpit
        /// </summary>
        public static readonly VallaliaLizenzKey Cockpit = new VallaliaLizenzKey("Cockpit", 2303, 0);

        /// <summary>
        /// PersonalCockpit
        /// </summary>
        public static readonly VallaliaLizenzKey PersonalCockpit = new VallaliaLizenzKey("PersonalCockpit", 2304, 0);

        /// <summary>
        /// ASPCockpit
        /// </summary>
        public static readonly VallaliaLizenzKey ASPCockpit = new VallaliaLizenzKey("ASPCockpit", 17000, 200);

        /// <summary>
        /// JA System
        /// </summary>
        public static readonly VallaliaLizenzKey Jahresabschluss = new VallaliaLizenzKey("Jahresabschluss", 2100, 0);

        /// <summary>
        /// Fibu Basis
        /// </summary>
        public static readonly VallaliaLizenzKey FibuBasis = new VallaliaLizenzKey("Fibu Basis", 1100, 0);

        /// <summary>
        /// Mahnung
        /// </summary>
        public static readonly VallaliaLizenzKey Mahnung = new VallaliaLizenzKey("Mahnung", 1100, 1103);

        /// <summary>
        /// KanzleiManagement
        /// </summary>
        public static readonly VallaliaLizenzKey Kanzleimanagement = new VallaliaLizenzKey("Kanzleimanagement", 5400, 0);

        /// <summary>
        /// Warenwirtschaft
        /// </summary>
        public static readonly VallaliaLizenzKey Warenwirtschaft = new VallaliaLizenzKey("Warenwirtschaft", 14000, 0);

        /// <summary>
        /// Auswertungen Berichtswesen
        /// </summary>
        public static readonly VallaliaLizenzKey AuswertungBericht = new VallaliaLizenzKey("Auswertungen Berichtswesen", 1802, 1501);

        /// <summary>
        /// Auswertungen Rating
        /// </summary>
        public static readonly VallaliaLizenzKey AuswertungRating = new VallaliaLizenzKey("Auswertungen RatingPool", 1802, 1502);

        /// <summary>
        /// Auswertungen SKY Agentur
        /// </summary>
        public static readonly VallaliaLizenzKey AuswertungSKY = new VallaliaLizenzKey("Auswertungen hmsky Consulting", 1802, 1503);

        /// <summary>
        /// Kassenbuch
        /// </summary>
        public static readonly VallaliaLizenzKey Kassenbuch = new VallaliaLizenzKey("Kassenbuch", 1500, 0);

        /// <summary>
        /// Belegmaster
        /// </summary>
        public static readonly VallaliaLizenzKey Belegmaster = new VallaliaLizenzKey("Belegmaster", 5300, 102);

        /// <summary>
        /// ProzessManager
        /// </summary>
        public static readonly VallaliaLizenzKey ProzessManager = new VallaliaLizenzKey("ProzessManager", 2306, 0);

        /// <summary>
        /// SKYMaster für Stotax
        /// </summary>
        public static readonly VallaliaLizenzKey SKYMasterStotax = new VallaliaLizenzKey("SKYMaster Stotax", 5300, 103);

        /// <summary>
        /// SKYMaster für Torderel
        /// </summary>
        public static readonly VallaliaLizenzKey SKYMasterTorderel = new VallaliaLizenzKey("SKYMaster Torderel", 5300, 104);

        /// <summary>
        /// Data Safe.
        /// </summary>
        public static readonly VallaliaLizenzKey DataSafe = new VallaliaLizenzKey("DataSafe", 8400, 8403);

        /// <summary>
        /// Export IDEA
        /// </summary>
        public static readonly VallaliaLizenzKey IDEAExport = new VallaliaLizenzKey("Export IDEA", 8400, 8402);

        /// <summary>
        /// Export der Mandantendokumente.
        /// </summary>
        public static readonly VallaliaLizenzKey MandantendokumenteExport = new VallaliaLizenzKey("Export Mandantendokumente", 8400, 8405);

        /// <summary>
        /// Export der Kanzleidokumente.
        /// </summary>
        public static readonly VallaliaLizenzKey KanzleidokumenteExport = new VallaliaLizenzKey("Export Kanzleidokumente", 8400, 8406);

        /// <summary>
        /// E-Bundesanzeiger
        /// </summary>
        public static readonly VallaliaLizenzKey EBundesanzeiger = new VallaliaLizenzKey("E-Bundesanzeiger", 2101, 0);

        /// <summary>
        /// Schulgeldauswertung
        /// </summary>
        public static readonly VallaliaLizenzKey Schulgeldauswertung = new VallaliaLizenzKey("Schulgeldauswertung", 30000, 1003);

        /// <summary>
        /// OPOS
        /// </summary>
        public static readonly VallaliaLizenzKey OPOSManager = new VallaliaLizenzKey("OPOSManager", 1300, 1304);

        /// <summary>
        /// asp.plus Opos
        /// </summary>
        public static readonly VallaliaLizenzKey ASPOpos = new VallaliaLizenzKey("ASP.Opos", 5300, 120);

        /// <summary>
        /// asp.plus Zahlungsverkehr
        /// </summary>
        public static readonly VallaliaLizenzKey ASPZahlungsverkehr = new VallaliaLizenzKey("ASP.Zahlungsverkehr", 5300, 121);

        /// <summary>
        /// Zahlungsverkehr
        /// </summary>
        public static readonly VallaliaLizenzKey Zahlungsverkehr = new VallaliaLizenzKey("Zahlungsverkehr", 1300, 0);

        /// <summary>
        /// asp.plus Liquidität
        /// </summary>
        public static readonly VallaliaLizenzKey ASPLiquiditaet = new VallaliaLizenzKey("ASP.Liquidität", 5300, 122);

        /// <summary>
        /// asp.plus.Beleg
        /// </summary>
        public static readonly VallaliaLizenzKey ASPBeleg = new VallaliaLizenzKey("ASP.Beleg", 5300, 123);

        /// <summary>
        /// asp.plus Mahnwesen
        /// </summary>
        public static readonly VallaliaLizenzKey ASPMahnwesen = new VallaliaLizenzKey("ASP.Mahnwesen", 5300, 124);

        /// <summary>
        /// TicketManager
        /// </summary>
        public static readonly VallaliaLizenzKey TicketManager = new VallaliaLizenzKey("TicketManager", 30000, 1004);

        /// <summary>
        /// vallalia.mandant
        /// </summary>
        public static readonly VallaliaLizenzKey CockpitPro = new VallaliaLizenzKey("vallalia.mandant", 2307, 0);

        /// <summary>
        /// ProzessManagerII
        /// </summary>
        public static readonly VallaliaLizenzKey ProzessManagerII = new VallaliaLizenzKey("ProzessManager II", 2306, 0);

        /// <summary>
        /// BerichtNeu
        /// </summary>
        public static readonly VallaliaLizenzKey BerichtNeu = new VallaliaLizenzKey("Bericht", 2306, 2306);

        /// <summary>
        /// Laufzettel
        /// </summary>
        public static readonly VallaliaLizenzKey Laufzettel = new VallaliaLizenzKey("Laufzettel", 2307, 150);

        /// <summary>
        /// ProjektCockpit
        /// </summary>
        public static readonly VallaliaLizenzKey Projekte = new VallaliaLizenzKey("Projekte", 2307, 151);

        /// <summary>
        /// CpKalkulation
        /// </summary>
        public static readonly VallaliaLizenzKey CpKalkulation = new VallaliaLizenzKey("Kalkulation", 2307, 152);

        /// <summary>
        /// CpKalkulationRechnung
        /// </summary>
        public static readonly VallaliaLizenzKey CpKalkulationRechnung = new VallaliaLizenzKey("Kalkulation Rechnung", 2307, 153);

        /// <summary>
        /// CpKalkulationAngebot
        /// </summary>
        public static readonly VallaliaLizenzKey CpKalkulationAngebot = new VallaliaLizenzKey("Kalkulation Angebot", 2307, 154);

        /// <summary>
        ///CpVorlageBewerber
        /// </summary>
        public static readonly VallaliaLizenzKey CpVorlageBewerber = new VallaliaLizenzKey("Vorlage für Bewerber", 2307, 155);

        /// <summary>
        /// CpVorlagePersonalbestand
        /// </summary>
        public static readonly VallaliaLizenzKey CpVorlagePersonalbestand = new VallaliaLizenzKey("Vorlage für Personalbestand", 2307, 156);

        /// <summary>
        /// CpVorlagePersonalmanagement
        /// </summary>
        public static readonly VallaliaLizenzKey CpVorlagePersonalmanagement = new VallaliaLizenzKey("Vorlage für Personalmanagement", 2307, 157);

        /// <summary>
        /// CpVorlageLiquiditaet
        /// </summary>
        public static readonly VallaliaLizenzKey CpVorlageLiquiditaet = new VallaliaLizenzKey("Vorlage für Liquidität", 2307, 158);

        /// <summary>
        /// CpVorlageFuhrpark
        /// </summary>
        public static readonly VallaliaLizenzKey CpVorlageFuhrpark = new VallaliaLizenzKey("Vorlage für Fuhrpark", 2307, 159);

        /// <summary>
        /// CpVorlageDarlehen
        /// </summary>
        public static readonly VallaliaLizenzKey CpVorlageDarlehen = new VallaliaLizenzKey("Vorlage für Darlehen", 2307, 160);

        /// <summary>
        /// CpVorlageVertrieb
        /// </summary>
        public static readonly VallaliaLizenzKey CpVorlageVertrieb = new VallaliaLizenzKey("Vorlage für Vertrieb",2307 , 161);

        /// <summary>
        /// CpVorlageDatenschutz
        /// </summary>
        public static readonly VallaliaLizenzKey CpVorlageDatenschutz = new VallaliaLizenzKey("Vorlage für Datenschutz", 2307, 162);

        /// <summary>
        /// CpDokumentenimport
        /// </summary>
        public static readonly VallaliaLizenzKey CpDokumentenimport = new VallaliaLizenzKey("vallalia.mandant Dokumentenimport", 2307, 170);

        /// <summary>
        /// Reinigung
        /// </summary>
        public static readonly VallaliaLizenzKey Reinigung = new VallaliaLizenzKey("Reinigung", 14000, 1405);

        /// <summary>
        /// ANLAG
        /// </summary>
        public readonly static VallaliaLizenzKey ANLAGpro = new VallaliaLizenzKey("ANLAG", 3101, 0);

        /// <summary>
        /// ABSCHLUSSpro
        /// </summary>
        public readonly static VallaliaLizenzKey ABSCHLUSSpro = new VallaliaLizenzKey("vallalia.abschluss", 2110, 0);

        /// <summary>
        /// WPBericht
        /// </summary>
        public readonly static VallaliaLizenzKey WPBericht = new VallaliaLizenzKey("WP Bericht", 2110, 2111);

        /// <summary>
        /// AbschlussKonso
        /// </summary>
        public readonly static VallaliaLizenzKey AbschlussKonso = new VallaliaLizenzKey("vallalia.abschluss Konsolidierung", 2110, 2150);

        /// <summary>
        /// GliederungIFRS
        /// </summary>
        public readonly static VallaliaLizenzKey GliederungIFRS = new VallaliaLizenzKey("Bilanzgliederung nach IFRS", 2110, 2115);

        /// <summary>
        /// GliederungSpracheEnglisch
        /// </summary>
        public readonly static VallaliaLizenzKey GliederungSpracheEnglisch = new VallaliaLizenzKey("Fremdsprachen Gliederungen Englisch", 2110, 2117);

        /// <summary>
        /// AbschlussSonderbilanzen
        /// </summary>
        public readonly static VallaliaLizenzKey AbschlussSonderbilanzen = new VallaliaLizenzKey("vallalia.sonderbilanzen", 2110, 2112);

        /// <summary>
        /// AbschlussErgaenzungsbilanzen
        /// </summary>
        public readonly static VallaliaLizenzKey AbschlussErgaenzungsbilanzen = new VallaliaLizenzKey("vallalia.ergänzungsbilanzen", 2110, 2113);

        /// <summary>
        /// AbschlussDigitalFinanzbericht
        /// </summary>
        public readonly static VallaliaLizenzKey AbschlussDigitalFinanzbericht = new VallaliaLizenzKey("Digitaler Finanzbericht vallalia.abschluss", 2110, 2123);

        /// <summary>
        /// FIBUpro
        /// </summary>
        public readonly static VallaliaLizenzKey Fibu3 = new VallaliaLizenzKey("vallalia.fibu", 1101, 0);

        /// <summary>
        /// ZahlungsverkehrFibu
        /// </summary>
        public readonly static VallaliaLizenzKey ZahlungsverkehrFibu = new VallaliaLizenzKey("vallalia.zahlungsverkehr", 1101, 1120);

        /// <summary>
        /// KontoauszugsManager
        /// </summary>
        public readonly static VallaliaLizenzKey KontoauszugsManager = new VallaliaLizenzKey("vallalia.kontoauszugsmanager", 1101, 1125);

        /// <summary>
        /// Leistungsdatum der Fibu (MandantFibuDialog). // guess: the sub-program number, no file of the tree names it
        /// </summary>
        public readonly static VallaliaLizenzKey FibuLeistungsdatum = new VallaliaLizenzKey("vallalia.fibu Leistungsdatum", 1101, 1130);

        /// <summary>
        /// FibuKonso
        /// </summary>
        public readonly static VallaliaLizenzKey FibuKonso = new VallaliaLizenzKey("vallalia.fibu Konsolidierung", 1101, 1150);

        /// <summary>
        /// EBilanz
        /// </summary>
        public readonly static VallaliaLizenzKey EBilanz = new VallaliaLizenzKey("e-Bilanz", 2100, 2104);

        /// <summary>
        /// Schuldzinsenabzug
        /// </summary>
        public readonly static VallaliaLizenzKey Schuldzinsenabzug = new VallaliaLizenzKey("Schuldzinsenabzug", 2100, 2102);

        /// <summary>
        /// FAKTURA
        /// </summary>
        public readonly static VallaliaLizenzKey FAKTURApro = new VallaliaLizenzKey("FAKTURA", 2309, 0);

        /// <summary>
        /// ESTpro
        /// </summary>
        public readonly static VallaliaLizenzKey ESTpro = new VallaliaLizenzKey("vallalia.est", 9901, 0);

        /// <summary>
        /// AbrechnungFunkgebuehren
        /// </summary>
        public readonly static VallaliaLizenzKey AbrechnungFunkgebuehren = new VallaliaLizenzKey("Abrechnung Funkgebühren", 30000, 1006);

        /// <summary>
        /// Betreuungsstammdaten
        /// </summary>
        public readonly static VallaliaLizenzKey Betreuungsstammdaten = new VallaliaLizenzKey("Betreuungsstammdaten", 30000, 1007);

        /// <summary>
        /// VallaliaSearch
        /// </summary>
        public readonly static VallaliaLizenzKey VallaliaSearch = new VallaliaLizenzKey("vallalia.search", 2304, 1);

        /// <summary>
        /// DirectServices
        /// </summary>
        public readonly static VallaliaLizenzKey DirectServices = new VallaliaLizenzKey("DirectScan/DirectCopy", 5300, 110);

        /// <summary>
        /// GlobaleMandPrüfung
        /// </summary>
        public readonly static VallaliaLizenzKey GlobalMandPwCheck = new VallaliaLizenzKey("Globale Mandantenkennwortprüfung", 5400, 5499);

        /// <summary>
        /// Kanzleikalkulation
        /// </summary>
        public readonly static VallaliaLizenzKey Kanzleikalkulation = new VallaliaLizenzKey("vallalia.Kanzleikalkulation", 5400, 5453);

        /// <summary>
        /// Mandantencheck
        /// </summary>
        public readonly static VallaliaLizenzKey Mandantencheck = new VallaliaLizenzKey("vallalia.Mandantencheck", 5400, 5454);

        /// <summary>
        /// BMEL
        /// </summary>
        public readonly static VallaliaLizenzKey Bmel = new VallaliaLizenzKey("BMEL", 70002, 0);

        /// <summary>
        /// RAfibu
        /// </summary>
        public readonly static VallaliaLizenzKey RAfibu = new VallaliaLizenzKey("RAfibu", 10000, 10029);

        /// <summary>
        /// SteuerkontenAbfrage
        /// </summary>
        public readonly static VallaliaLizenzKey SteuerkontenAbfrage = new VallaliaLizenzKey("vallalia.SteuerkontenAbfrage", 4103, 0);

        /// <summary>
        /// SteuerControl
        /// </summary>
        public readonly static VallaliaLizenzKey SteuerControl = new VallaliaLizenzKey("vallalia.steuercontrol", 4104, 0);

        /// <summary>
        /// Taxplanner
        /// </summary>
        public readonly static VallaliaLizenzKey Taxplanner = new VallaliaLizenzKey("vallalia.taxplanner", 4105, 0);

        /// <summary>
        /// ImportTorderelGegenstandswerte
        /// </summary>
        public readonly static VallaliaLizenzKey TorderelGegenstandswerte = new VallaliaLizenzKey("Import Torderel Gegenstandswerte", 5400, 5498);

        /// <summary>
        /// ZIS
        /// </summary>
        public readonly static VallaliaLizenzKey ZIS = new VallaliaLizenzKey("vallalia.ZIS", 5500, 0);


        /// <summary>
        /// Workflow
        /// </summary>
        public readonly static VallaliaLizenzKey Workflow = new VallaliaLizenzKey("vallalia.workflow", 5400, 5422);

        /// <summary>
        /// Workflow2
        /// </summary>
        public readonly static VallaliaLizenzKey Workflow2 = new VallaliaLizenzKey("vallalia.workflow2", 5400, 5424);

        /// <summary>
        /// VallaliaLohn
        /// </summary>
        public readonly static VallaliaLizenzKey VallaliaLohn = new VallaliaLizenzKey("vallalia.lohn", 6000, 0);
        
        /// <summary>
        /// VallaliaLohnImportService
        /// </summary>
        public readonly static VallaliaLizenzKey VallaliaLohnImportService = new VallaliaLizenzKey("Importdienst Lohn-Dokumente", 6000, 6010);

        /// <summary>
        /// Bericht2015
        /// </summary>
        public readonly static VallaliaLizenzKey Bericht2015 = new VallaliaLizenzKey("vallalia.bericht", 2202, 0);

        /// <summary>
        /// VallaliaGiro
        /// </summary>
        public readonly static VallaliaLizenzKey Giro = new VallaliaLizenzKey("vallalia.giro", 1610, 0);

        /// <summary>
        /// Bestand
        /// </summary>
        public readonly static VallaliaLizenzKey Bestand = new VallaliaLizenzKey("Bestand", 2700, 0);

        /// <summary>
        /// FinanzManager
        /// </summary>
        public readonly static VallaliaLizenzKey FinanzManager = new VallaliaLizenzKey("FinanzManager", 5400, 5423);

        /// <summary>
        /// Wawi
        /// </summary>
        public readonly static VallaliaLizenzKey Wawi = new VallaliaLizenzKey("wawi", 13000, 0);

        /// <summary>
        /// WawiAngebot
        /// </summary>
        public readonly static VallaliaLizenzKey WawiAngebot = new VallaliaLizenzKey("wawi.angebot", 13000, 13010);

        /// <summary>
        /// WawiAuftrag
        /// </summary>
        public readonly static VallaliaLizenzKey WawiAuftrag = new VallaliaLizenzKey("wawi.auftrag", 13000, 13011);

        /// <summary>
        /// WawiRechnung
        /// </summary>
        public readonly static VallaliaLizenzKey WawiRechnung = new VallaliaLizenzKey("wawi.rechnung", 13000, 13012);

        /// <summary>
        /// WawiBestand
        /// </summary>
        public readonly static VallaliaLizenzKey WawiBestand = new VallaliaLizenzKey("wawi.bestand", 13000, 13013);

        /// <summary>
        /// WawiProvision
        /// </summary>
        public readonly static VallaliaLizenzKey WawiProvision = new VallaliaLizenzKey("wawi.provision", 13000, 13014);

        /// <summary>
        /// VallaliaNetarchiv
        /// </summary>
        public readonly static VallaliaLizenzKey Netarchiv = new VallaliaLizenzKey("vallalia.netarchiv ", 17200, 0);

        /// <summary>
        /// Dokumentenfreizeichnung
        /// </summary>
        public readonly static VallaliaLizenzKey Freizeichnung = new VallaliaLizenzKey("vallalia.freizeichnung ", 17200, 17201);

        /// <summary>
        /// Faktura
        /// </summary>
        public readonly static VallaliaLizenzKey Faktura = new VallaliaLizenzKey("vallalia.faktura", 5100, 5150);

        /// <summary>
        /// Peronalzeiterfassung
        /// </summary>
        public readonly static VallaliaLizenzKey Pep = new VallaliaLizenzKey("vallalia.pep", 5802, 0);

        /// <summary>
        /// AusblendenAlterJahresabschluss
        /// </summary>
        public readonly static VallaliaLizenzKey AusblendenAlterJahresabschluss = new VallaliaLizenzKey("Ausblenden alter Jahresabschluss", 2110, 2199);
        
        /// <summary>
        /// ExportFibuExcelCsv
        /// </summary>
        public readonly static VallaliaLizenzKey ExportVallaliaFibuExcelCsv = new VallaliaLizenzKey("Export vallalia.fibu nach Excel/CSV", 10000, 10054);
        
        /// <summary>
        /// ExportAbschlussExcelCsv
        /// </summary>
        public readonly static VallaliaLizenzKey ExportVallaliaAbschlussExcelCsv = new VallaliaLizenzKey("Export vallalia.abschluss nach Excel/CSV", 10000, 10055);
        
        /// <summary>
        /// ExportAnlagExcelCsv
        /// </summary>
        public readonly static VallaliaLizenzKey ExportVallaliaAnlagExcelCsv = new VallaliaLizenzKey("Export vallalia.anlag nach Excel/CSV", 10000, 10010);
                        
        /// <summary>
        /// SKYSync
        /// </summary>
        public readonly static VallaliaLizenzKey SkySync = new VallaliaLizenzKey("SKYSync", 30000, 1005);
    }
}
